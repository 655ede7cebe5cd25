// The rules that the game's classes carry and a job rests on, each through the game's own code: a battle
// node's damage, dodge and death (AttackNormalAction -> HurtAction -> BattleNodeAI/DeathAction on a BattleFieldCommon);
// achievements counted by TaskManager when a PvE reward levels the player up (BattleManager -> RedPointManager) and
// the task red point that reads the count. (A hero's exp crossing a level: HeroJobsTests, from the bag's exp pill.)
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameClassTests
    {
        [Fact]
        public void BattleNodeTakesAtkMinusDefDodgesOnTheSeededRollAndLeavesTheFieldAtZeroHp()
        {
            TestScene.Reset();
            // as BattleField.OnCreateBattle seeds it from the battle arg; seed 1 gives the first attack's dodge roll 11
            // and the second's 77 (each attack draws its animation first)
            BattleRandom.Init(1, 1000);
            SmallField field = new GameObject("battle").AddComponent<SmallField>();
            BattleNode castle = NewNode("leftboss", typeof(AIBuilding), typeof(AttackNormalAction));
            BattleNode soldier = NewNode("soldier", typeof(AINormalUnit), typeof(DeathAction));
            field.Add(new BattleNodeData { HeroType = -1, MaxHp = 1000, HP = 1000, AtkMax = 50, AtkRate = 0.1f }, castle, true);
            field.Add(new BattleNodeData { HeroType = 1, CfgID = "4100001", MaxHp = 100, HP = 100, Def = 20, Dge = 50 }, soldier, false);
            field.StartCoroutine(field.Create());
            EngineLoop.Step();

            Attack(castle, soldier); // dodge 50 - hit 0: the roll 11 is below it
            Assert.Equal(100, soldier.Hp);

            Attack(castle, soldier); // roll 77: hit for AtkMax - Def
            Assert.Equal(70, soldier.Hp);

            soldier.Dge = 0;
            soldier.Def = 80;
            Attack(castle, soldier); // defence above the attack: still 1
            Assert.Equal(69, soldier.Hp);

            castle.AtkMax = 500;
            Attack(castle, soldier);
            Assert.Equal(0, soldier.Hp);
            EngineLoop.Run(30, () => !field.Nodes.Contains(soldier)); // its AI turns to DeathAction, which leaves the field
            Assert.DoesNotContain(soldier, field.Nodes);
            Assert.Contains(castle, field.Nodes);
            EngineLoop.Run(120, () => soldier == null); // destroyed after DeadDelay
            Assert.True(soldier == null);
        }

        [Fact]
        public void PvELevelUpCountsTheClaimableAchievementsAndLightsTheTaskRedPoint()
        {
            TestScene.Reset();
            GameObject root = TestScene.NewAppRoot(false, typeof(ConfigManager), typeof(NetworkManager),
                typeof(RedPointManager), typeof(BattleManager), typeof(TaskManager));
            TestScene.LoadConfigs(root);
            LocalStoreData.Init("tests34", "local");
            PlayerData.SetData(new RoleData { level = 1 });
            PlayerData.ClearHeros();
            PlayerData.AddHero(new RedHeroBattleData(new SerRedHeroData { general_id = 4999000, level = 1 }));
            // TaskAchievementData: 3001 has no predecessor, 3002 waits for 3001 to be completed
            CacheData.Task_chengjiuRes = new AchievementRes
            {
                uncommitted = new Dictionary<string, string> { { "3001", "1" }, { "3002", "1" } }
            };
            TaskManager tasks = root.GetComponent<TaskManager>();
            Assert.False(LocalStoreData.SRedPoint.IsAnyTaskCompleted);

            BattleRewardRes reward = new BattleRewardRes
            {
                roleGold = 100,
                roleUpgradeAwards = new LevelUpData { role = new RoleData { level = 2 } },
                generals = new List<SerRedHeroData> { new SerRedHeroData { general_id = 4999000, level = 2 } }
            };
            root.GetComponent<BattleManager>().DealResultValueInPVE(reward, true, 6);
            EngineLoop.Step();

            Assert.Equal(1, tasks.AnyAchieveCompletedCount);
            Assert.True(LocalStoreData.SRedPoint.IsAnyTaskCompleted);
        }

        #region Helpers

        // A battle node as the NodeLoader prefab and its AI prefab make it: BattleNode and HurtAction, and a child
        // carrying the AI and its actions.
        private static BattleNode NewNode(string name, params System.Type[] ai)
        {
            GameObject go = new GameObject(name);
            BattleNode node = go.AddComponent<BattleNode>();
            go.AddComponent<HurtAction>();
            GameObject aigo = new GameObject("ai");
            aigo.transform.parent = go.transform;
            foreach (System.Type script in ai)
            {
                aigo.AddComponent(script);
            }
            return node;
        }

        // One attack as the AI starts it (AINormalUnit.OnUpdate), run until the attack action is done.
        private static void Attack(BattleNode attacker, BattleNode target)
        {
            AttackAction attack = attacker.SetState<AttackAction>();
            attack.StartCoroutine(attack.DoAttack(target, new List<BattleNode> { target }));
            EngineLoop.Run(60, () => !attack.IsPlaying);
            Assert.False(attack.IsPlaying);
        }

        #endregion
    }

    /// <summary>
    /// The smallest battle field that BattleFieldCommon accepts: it adds the given nodes when the battle is created.
    /// </summary>
    public class SmallField : BattleFieldCommon
    {
        private readonly List<BattleNodeData> m_datas = new List<BattleNodeData>();
        private readonly List<BattleNode> m_nodes = new List<BattleNode>();
        private readonly List<bool> m_lefts = new List<bool>();

        public void Add(BattleNodeData data, BattleNode node, bool isleft)
        {
            m_datas.Add(data);
            m_nodes.Add(node);
            m_lefts.Add(isleft);
        }

        public IEnumerator Create()
        {
            return CreateBattle(null);
        }

        protected override IEnumerator OnCreateBattle(IBattleArg arg)
        {
            for (int i = 0; i < m_nodes.Count; i++)
            {
                AddNode(m_datas[i], m_lefts[i], 1, m_nodes[i]);
            }
            yield break;
        }
    }
}
