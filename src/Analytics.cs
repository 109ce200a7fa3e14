/*
 * Sends gameplay, purchase, social and experiment events as HTTP GET hits to the Google Analytics
 * collect endpoint. Most public methods go through PostMissionEvent, which puts the current
 * mission name into the event action. PostMissionEvent then calls PostEvent, which runs the
 * request as a coroutine on a lazily created, persistent instance. The static mission name and
 * player_id are read when each hit is built, so they need to be set before the events they should
 * tag. The three experiment methods at the end build their own requests and start them directly,
 * without the coroutine host.
 */
using VelvoNia.Helpers;
using System.Collections;
using UnityEngine;


/// <summary>
/// Please note array how events are being sent:
/// -------------------------
/// CATEGORY -> MISSION_(id) -> ACTION
/// -------------------------
/// </summary>
public class Analytics : MonoBehaviour
{
	/// <summary>
	/// Sent as the tid parameter of every hit, including the experiment hits.
	/// </summary>
	private const string s_tracking_ID = "UA-00000000-0";
	/// <summary>
	/// Sent as the app name (an) in every hit.
	/// </summary>
	private const string s_property_ID = "AirAttack_2_Android";
	/// <summary>
	/// Sent as av in event and screen hits; the experiment hits leave it out.
	/// </summary>
	private const string s_app_version = "1_0_0";
	private const string s_talking_data_ID = "TODO";

    public static string s_channel_ID = string.Empty;
    /// <summary>
    /// Sent as uid in PostEvent and PostScreen hits; while it is empty the uid parameter goes out
    /// with no value.
    /// </summary>
    public static string player_id = string.Empty;

	private static Analytics s_instance = null;

    /// <summary>
    /// Starts as "x", so mission events posted before SetMissionInfo carry the action "Mission_x".
    /// </summary>
    private static string s_mission_name = "x";
    private static string s_game_mode_name = string.Empty;
    private static string s_difficulty_name = string.Empty;


    // ============================================================================================================
    public static Analytics Instance
    {
        get
        {
            // Unity's overloaded null check is also true after the host object has been destroyed,
            // so a new host is created in that case too.
            if( s_instance == null )
            {
                GameObject l_tracking_holder = new GameObject("0_Analytics");
				s_instance = l_tracking_holder.AddComponent<Analytics>();
				// Keeps the host alive across scene loads, so coroutines started on it are not cut
				// off when the scene changes.
				DontDestroyOnLoad( l_tracking_holder );
            }

            return s_instance;
        }
    }

    public static void SetMissionInfo( string _mission_name )
    {
        s_mission_name = _mission_name;
        // The name is stored first, so the start event and the screen view posted here both
        // already carry the new mission name.
        OnMissionBegin();
    }

    // ============================================================================================================
    public static void OnGameStarted()
    {
    }
    // ============================================================================================================


    // ============================================================================================================
    public static void OnSetRankLevel( int _rank )
    {
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnUpdateRankLevel( int _rank )
    {
        OnSetRankLevel( _rank );

        // Posted twice: once under the shared action "Rank" and once under a per-rank action. Rank
        // 7 gives the actions "Rank" and "Rank_7", both with label "x" and value 7.
        PostEvent( "Rank", "Rank", "x", _rank );
        PostEvent( "Rank", "Rank_" + _rank, "x", _rank );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnGameExit()
    {
    }
    // ============================================================================================================


    // ============================================================================================================
    public static void OnMissionBegin()
    {
        // With mission "M1" this sends category "Mission", action "Mission_M1", label "Start" and
        // value 1, then a screen view named "M1".
        PostMissionEvent( "Mission", "Start", 1 );
        PostScreen( s_mission_name );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnMissionCompleted()
    {
        PostMissionEvent( "Mission", "GFR_ARCADE_VICTORY", 1 );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnMissionFailed( string _reason )
    {
        // The failure reason becomes the label, so each distinct reason shows as its own label
        // under the same mission action.
        PostMissionEvent( "Mission", _reason, 1 );
    }
    // ============================================================================================================


    // ============================================================================================================
    public static void OnBuyItemForRealMoney( string _item_id, int _virtual_currency_amount, int _real_money_price )
    {
        // Sends a pair of events: the real-money price under Buy_<item> and the gems granted under
        // Get_<item>, both tagged with the current mission.
        PostMissionEvent( "Buy_" + _item_id, "RMB", _real_money_price );
        PostMissionEvent( "Get_" + _item_id, "Gems", _virtual_currency_amount );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnReward( string _reason_with_item_id, int _virtual_currency_amount )
    {
        // The caller's string is used as the category exactly as passed, and the gem amount
        // becomes the event value.
        PostMissionEvent( _reason_with_item_id, "Gems", _virtual_currency_amount );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnBuyItemForGems( string _item_id, int _item_amount, string _item_currency, int _virtual_currency_price )
    {
        // Mirrors the real-money purchase: the gem cost goes under Buy_<item>, then the quantity
        // of the item's own currency goes under Get_<item>.
        PostMissionEvent( "Buy_" + _item_id, "Gems", _virtual_currency_price );
        PostMissionEvent( "Get_" + _item_id, _item_currency, _item_amount );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnUseItem( string _item_currency, int _item_amount )
    {
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnBuyItem( string _item_id, int _item_amount, string _item_currency_name, int _virtual_currency_price, string virtual_currency_name  )
    {
        // The general form of the purchase pair, where the caller names both the spent currency
        // and the received currency.
        PostMissionEvent( "Buy_" + _item_id, virtual_currency_name, _virtual_currency_price );
        PostMissionEvent( "Get_" + _item_id, _item_currency_name, _item_amount );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnGetMissionCoins( int coins_ammount )
    {
        // Uses a fixed label per currency, and the amount travels as the event value.
        PostMissionEvent( "Get_Mission_Coins", "RT_COINS", coins_ammount );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void OnGetMissionGems( int gems_ammount )
    {
        PostMissionEvent( "Get_Mission_Gems", "RT_GEMS", gems_ammount );
    }
    // ============================================================================================================




    // ============================================================================================================
    public static void FacebookInvitation()
    {
        // Any exception from building or starting the hit is logged here and does not reach the
        // caller.
        try
        {
            PostEvent( "Social_Network", "Facebook", "Invitation", 1 );
        }
        catch( System.Exception ex )
        {
            VelvoNia.Helpers.Logger.LogException( ex );
        }
    }
    // ============================================================================================================


    // ============================================================================================================
    public static void FacebookLoginFromPage( string page )
    {
        try
        {
            // For example, page "Shop" becomes the label "Shop_Page".
            PostEvent( "Social_Network", "Facebook", page + "_Page", 1 );
        }
        catch( System.Exception ex )
        {
            VelvoNia.Helpers.Logger.LogException( ex );
        }
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void SocialNetworkLogIn( string network, string action )
    {
        try
        {
            PostEvent( "Social_Network", network, action, 1 );
        }
        catch( System.Exception ex )
        {
            VelvoNia.Helpers.Logger.LogException( ex );
        }
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void SelectAccount( string account, string server_network )
    {
        try
        {
            // Uses category Select_Account, the account as action and the server network as label;
            // unlike the mission events, the current mission name is not added.
            PostEvent( "Select_Account", account, server_network, 1 );
        }
        catch( System.Exception ex )
        {
            VelvoNia.Helpers.Logger.LogException( ex );
        }
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void Challenge( string event_id, string action )
    {
        try
        {
            // A null or empty id falls back to "Survival", giving the action "Mission_Survival";
            // the current mission name is not used here.
            if( string.IsNullOrEmpty( event_id ) )
            {
                event_id = "Survival";
            }

            PostEvent( "Challenge", "Mission_" + event_id, action , 1 );
        }
        catch( System.Exception ex )
        {
            VelvoNia.Helpers.Logger.LogException( ex );
        }
    }
    // ============================================================================================================




    // ============================================================================================================
    public static void PostMissionEventGroupBy( string _event_action, int _event_value, int _group_size, bool _create_zero_group, bool _post_normal_event )
    {
        if( _post_normal_event == true )
        {
            // Optionally posts the raw value first, with the fixed label "x".
            PostMissionEvent( _event_action, _event_value );
        }

        // A group size of zero or less stops here, which also keeps the division below from
        // dividing by zero.
        if( _group_size <= 0 )
        {
            return;
        }

        int group_value = 0;

        // Buckets are named by their exclusive upper bound, using integer division. Value 23 with
        // size 10 gives (2 + 1) * 10 = 30, and 20 also gives 30. When _create_zero_group is true,
        // zero and negative values keep group_value 0. When it is false, 0 and -5 both give 0 / 10
        // + 1 = 1, which is group 10.
        if( _event_value > 0 || _create_zero_group == false )
        {
            group_value = ( ( _event_value / _group_size ) + 1 ) * _group_size;
        }

        // For example, action "Coins", value 23 and size 10 post category "Coins_Group_30", still
        // carrying the original value 23.
        PostMissionEvent( _event_action + "_Group_" + group_value, _event_value );
    }

    // ============================================================================================================
    public static void PostMissionEvent( string _event_category, int _event_value )
    {
        // Uses the fixed label "x" when the caller supplies none.
        PostMissionEvent( _event_category, "x", _event_value );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void PostMissionEvent( string _event_category, string _event_label, int _event_value )
    {
        // The mission name is read at send time, so the event takes whatever SetMissionInfo set
        // most recently.
        PostEvent( _event_category, "Mission_" + s_mission_name, _event_label, _event_value );
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void PostEvent( string _event_category, string _event_action, string _event_label, int _event_value )
    {
        // Goes through Instance, so the first event of a session also creates the host object.
        Instance.StartCoroutine( Instance.PostEventCR( _event_category, _event_action, _event_label, _event_value ) );
    }
    // ============================================================================================================

    // ============================================================================================================
    private IEnumerator PostEventCR( string _event_category, string _event_action, string _event_label, int _event_value )
    {
        // Builds an event hit: uid from player_id, cid from the device id, an and av from the
        // constants, aid from the package name, then ec, ea, el and ev from the four arguments.
        string www_request = "http://www.google-analytics.com/collect?payload_data&v=1&tid=" + s_tracking_ID + "&uid=" +
                             player_id + "&cid=" + PlatformUtils.GetDeviceID() + "&an=" + s_property_ID + "&av=" + s_app_version +
                             "&aid=" + PlatformUtils.GetPackageName() + "&t=event&ec=" +
                             _event_category + "&ea=" + _event_action + "&el=" + _event_label + "&ev=" + _event_value;

        WWW www_game_stats = new WWW( www_request );
        // Yielding on the WWW keeps the coroutine alive until the request finishes; the response
        // is not read.
        yield return www_game_stats;
    }
    // ============================================================================================================

    // ============================================================================================================
    public static void PostScreen( string _screen_name )
    {
        Instance.StartCoroutine( Instance.PostScreenCR( _screen_name ) );
    }
    // ============================================================================================================

    // ============================================================================================================
    private IEnumerator PostScreenCR( string _screen_name )
    {
        // Same layout as the event hit, but with hit type appview and the screen name in cd.
        string www_request = "http://www.google-analytics.com/collect?payload_data&v=1&tid=" + s_tracking_ID + "&uid=" +
                             player_id + "&cid=" + PlatformUtils.GetDeviceID() + "&an=" + s_property_ID + "&av=" + s_app_version +
                             "&aid=" + PlatformUtils.GetPackageName() + "&t=appview&cd=" + _screen_name;

        WWW www_game_stats = new WWW( www_request );
        yield return www_game_stats;
    }
    // ============================================================================================================

    public static void RegisterPlayerAsExperimentParticipant( string player_id, string experiment_name, string variant )
    {
        // The player_id parameter hides the static field, so the id passed in is used both as cid
        // and as the base of uid.
        VelvoNia.Helpers.Logger.LogInfo( "RegisterPlayerAsExperimentParticipant .. " + player_id + " " + experiment_name + " " + variant );

        // Adding the experiment name gives the same player a separate uid for each experiment; for
        // example, player "p1" in experiment "E" becomes "p1_E".
        string uid = player_id + "_" + experiment_name;
        string ec = experiment_name + "_Experiment_Participants";
        string ea = experiment_name + "_Variant_" + variant;

        // Hit layout: category "Experiments", action "<experiment>_Experiment_Participants", label
        // "<experiment>_Variant_<variant>", value 0.
        string www_request = "http://www.google-analytics.com/collect?payload_data&v=1&tid=" + s_tracking_ID + "&cid=" + player_id + "&uid=" +
                             uid + "&an=" + s_property_ID + "&t=event&ec=" + "Experiments" +
                             "&ea=" + ec + "&el=" + ea + "&ev=" + "0";

        // Constructing the WWW starts the request; nothing waits on it or reads the result.
        WWW www_game_stats = new WWW( www_request );
    }

    public static void KeepPlayerAsActive( string player_id, string experiment_name )
    {
        VelvoNia.Helpers.Logger.LogInfo( "KeepPlayerAsActive .. " + player_id + " " + experiment_name );

        string uid = player_id + "_" + experiment_name;
        string ec = experiment_name + "_Experiment_Participants";

        // Uses the same uid and action as the registration hit, with the fixed label
        // __Player_Total_Time and value 0.
        string www_request = "http://www.google-analytics.com/collect?payload_data&v=1&tid=" + s_tracking_ID + "&cid=" + player_id + "&uid=" +
                             uid + "&an=" + s_property_ID + "&t=event&ec=" + "Experiments" +
                             "&ea=" + ec + "&el=" + "__Player_Total_Time" + "&ev=" + "0";

        WWW www_game_stats = new WWW( www_request );
    }

    public static void TrackPlayerPurchase( string player_id, string experiment_name, string money_spent )
    {
        VelvoNia.Helpers.Logger.LogInfo( "KeepPlayerAsActive .. " + player_id + " " + experiment_name );

        string uid = player_id + "_" + experiment_name;
        string ec = experiment_name + "_Experiment_Participants";

        // money_spent is already a string and goes into ev as passed, with the fixed label
        // __Money_Spent.
        string www_request = "http://www.google-analytics.com/collect?payload_data&v=1&tid=" + s_tracking_ID + "&cid=" + player_id + "&uid=" +
                             uid + "&an=" + s_property_ID + "&t=event&ec=" + "Experiments" +
                             "&ea=" + ec + "&el=" + "__Money_Spent" + "&ev=" + money_spent;

        WWW www_game_stats = new WWW( www_request );
    }
}
