/*
 * Wraps black-hero battle data for display code. When the base constructor assigns BattleData, the
 * OnInitData hook loads the model config by GeneralID. Model name and icon both come from that
 * config.
 */
using SerData;

namespace GameData
{
    public class BlackHeroData:HeroData<BlackHeroBattleData>
    {
        private ModelConfigItem m_cfg;

        public BlackHeroData(BlackHeroBattleData data)
            : base(data)
        { }

        protected override void OnInitData(BlackHeroBattleData battleData)
        {
            // Called from the base BattleData setter, so it runs again each time a non-null battle
            // data object is assigned. If no config matches GeneralID and m_cfg is null, ModelName
            // and Icon throw NullReferenceException.
            this.m_cfg = ConfigManager.GetConfig<ModelConfigItem>(BattleData.GeneralID);
        }


        public override ModelConfigItem ModelData
        {
            get { return m_cfg; }
        }

        public override string ModelName
        {
            get { return ModelData.DefaultModel; }
        }

        public override string Icon
        {
            get { return ModelData.DefaultModel; }
        }

        public override bool IsHero
        {
            get { return false; }
        }

        /// <summary>
        /// Builds new battle data through CloneBlackData, so the copy shares no battle-data object
        /// with the original. The new instance looks up its model config again.
        /// </summary>
        public BlackHeroData Clone()
        {
            var serData = this.BattleData.CloneBlackData();
            var data = new BlackHeroData(serData);
            return data;
        }
    }
}
