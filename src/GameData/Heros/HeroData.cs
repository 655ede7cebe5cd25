/*
 * Gives every hero kind a common read-only view: model config, model name, icon, hero flag and
 * battle data. The generic base stores the typed battle data and calls the OnInitData hook
 * whenever a non-null value is assigned.
 */
namespace GameData
{
    public abstract class HeroData
    {
        public abstract ModelConfigItem ModelData { get; }

        /// <summary>
        /// 资源名
        /// </summary>
        public abstract string ModelName { get; }
        /// <summary>
        /// intro
        /// </summary>
        public abstract string Icon { get; }

        public abstract bool IsHero { get; }

        public abstract HeroBattleData Data { get; }
    }

    public abstract class HeroData<T>:HeroData where T:HeroBattleData
    {
        private T m_battleData;

        protected HeroData(T data)
        {
            BattleData = data;
        }

        protected abstract void OnInitData(T battleData);

        public T BattleData
        {
            get { return m_battleData; }
            // A null value is ignored: the old data stays, and OnInitData is not called. A
            // constructor given null therefore leaves BattleData null and skips initialisation.
            set
            {
                if (value == null)
                {
                    return;
                }

                m_battleData = value;
                OnInitData(m_battleData);
            }
        }

        /// <summary>
        /// Exposes the typed battle data through the non-generic base type.
        /// </summary>
        public override HeroBattleData Data
        {
            get { return BattleData; }
        }
    }
}
