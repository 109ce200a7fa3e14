/*
 * Wraps comparer and handler objects as standard .NET delegates. Each adapter stores one object
 * and forwards its own Invoke to that object's Invoke. A static Adapt builds the adapter and
 * returns its bound Invoke as a Comparison<T> or an Action<string>. Results pass through
 * unchanged, so any sort order comes entirely from the wrapped comparer. The returned delegate
 * holds the adapter, and through it the wrapped object, for as long as the delegate is kept.
 */
using System;

namespace CompilerGenerated {
    [Serializable]
    internal sealed class RewardComparisonAdapter {
        /// <summary>
        /// Set only by the constructor; a null here is not rejected and only surfaces when Invoke
        /// runs and throws NullReferenceException.
        /// </summary>
        protected RewardPhotoComparer RewardComparer;

        public RewardComparisonAdapter( RewardPhotoComparer from ) => RewardComparer = from;
        public int Invoke ( RewardWithPhoto x, RewardWithPhoto y ) => RewardComparer.Invoke ( x, y );
        
        /// <summary>
        /// Each call creates a fresh adapter as the delegate target; the negative, zero or positive
        /// result a Comparison&lt;T&gt; needs is whatever the comparer returns, with no reversal or
        /// clamping.
        /// </summary>
        public static Comparison < RewardWithPhoto > Adapt ( RewardPhotoComparer from ) => new Comparison < RewardWithPhoto  > ( new RewardComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class GuiMissionItemComparisonAdapter {
        protected GuiMissionItemComparer GuiMissionItemComparer;

        public GuiMissionItemComparisonAdapter( GuiMissionItemComparer from ) => GuiMissionItemComparer = from;
        public int Invoke ( GuiMissionItem x, GuiMissionItem y ) => GuiMissionItemComparer.Invoke ( x, y );
        
        public static Comparison < GuiMissionItem > Adapt ( GuiMissionItemComparer from ) => new Comparison < GuiMissionItem  > ( new GuiMissionItemComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class AchievementComparisonAdapter {
        protected AchievementComparer AchievementComparer;

        public AchievementComparisonAdapter( AchievementComparer from ) => AchievementComparer = from;
        public int Invoke ( Achievement x, Achievement y ) => AchievementComparer.Invoke ( x, y );
        
        public static Comparison < Achievement > Adapt ( AchievementComparer from ) => new Comparison < Achievement  > ( new AchievementComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class AchievementExComparisonAdapter {
        protected AchievementComparer AchievementComparer;

        public AchievementExComparisonAdapter( AchievementComparer from ) => AchievementComparer = from;
        /// <summary>
        /// Each AchievementEx is cast to Achievement before the call, so sorting AchievementEx
        /// items uses the same ordering as Achievement items.
        /// </summary>
        public int Invoke ( AchievementEx x, AchievementEx y ) => AchievementComparer.Invoke ( ( Achievement ) x, ( Achievement ) y );
        
        public static Comparison < AchievementEx > Adapt ( AchievementComparer from ) => new Comparison < AchievementEx  > ( new AchievementExComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class SurvivalAttackGroupComparisonAdapter {
        protected SurvivalAttackGroupComparer SurvivalAttackGroupComparer;

        public SurvivalAttackGroupComparisonAdapter( SurvivalAttackGroupComparer from ) => SurvivalAttackGroupComparer = from;
        public int Invoke ( SurvivalAttackGroup x, SurvivalAttackGroup y ) => SurvivalAttackGroupComparer.Invoke ( x, y );
        
        public static Comparison < SurvivalAttackGroup > Adapt ( SurvivalAttackGroupComparer from ) => new Comparison < SurvivalAttackGroup  > ( new SurvivalAttackGroupComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class MissionPartDataComparisonAdapter {
        protected MissionPartDataComparer MissionPartDataComparer;

        public MissionPartDataComparisonAdapter( MissionPartDataComparer from ) => MissionPartDataComparer = from;
        public int Invoke ( MissionPartData x, MissionPartData y ) => MissionPartDataComparer.Invoke ( x, y );
        
        public static Comparison < MissionPartData > Adapt ( MissionPartDataComparer from ) => new Comparison < MissionPartData  > ( new MissionPartDataComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class PlayerWeaponUpgradeComparisonAdapter {
        protected PlayerWeaponUpgradeComparer PlayerWeaponUpgradeComparer;

        public PlayerWeaponUpgradeComparisonAdapter( PlayerWeaponUpgradeComparer from ) => PlayerWeaponUpgradeComparer = from;
        public int Invoke ( PlayerWeaponUpgradeInfo x, PlayerWeaponUpgradeInfo y ) => PlayerWeaponUpgradeComparer.Invoke ( x, y );
        
        public static Comparison < PlayerWeaponUpgradeInfo > Adapt ( PlayerWeaponUpgradeComparer from ) => new Comparison < PlayerWeaponUpgradeInfo  > ( new PlayerWeaponUpgradeComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class SurvivalAttackInfoComparisonAdapter {
        protected SurvivalAttackInfoComparer SurvivalAttackInfoComparer;

        public SurvivalAttackInfoComparisonAdapter( SurvivalAttackInfoComparer from ) => SurvivalAttackInfoComparer = from;
        public int Invoke ( SurvivalAttackInfo x, SurvivalAttackInfo y ) => SurvivalAttackInfoComparer.Invoke ( x, y );
        
        public static Comparison < SurvivalAttackInfo > Adapt ( SurvivalAttackInfoComparer from ) => new Comparison < SurvivalAttackInfo  > ( new SurvivalAttackInfoComparisonAdapter ( from ).Invoke );
    }

    [Serializable]
    internal sealed class ObjectActionAdapter {
        protected ObjectHandler Handler;

        public ObjectActionAdapter( ObjectHandler from ) => Handler = from;
        public void Invoke ( string name ) => Handler.Invoke ( name );
        
        public static Action < string > Adapt ( ObjectHandler from ) => new Action < string  > ( new ObjectActionAdapter ( from ).Invoke );
    }
}
