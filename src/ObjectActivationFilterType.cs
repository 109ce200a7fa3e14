/// <summary>
/// Unity serializes enum fields as their integer values, so changing a member's number silently
/// remaps every saved selection to another filter.
/// </summary>
[System.Serializable]
public enum ObjectActivationFilterType
{
    //+ Development
    Debug_Version = 0,        // 0: do not delete, *once committed, do not use this number again*, internal only       
    Debug_Tester_Active,      // 1:
    //+ Game mode. Support multi selections. (GameMode)
    GameMode_Arcade = 100,    // 100: do not delete, *once committed, do not use this number again*
    /// <summary>
    /// A member without an explicit value takes the previous one plus 1. Inserting a member
    /// mid-group shifts every later number, so only append at a group's end.
    /// </summary>
    GameMode_Survival,        // 101:
    //+ Tutorial (Game flow specific. Related to game progress)
    Tutorial_Shop = 150,      // 150: in Shop
    Tutorial_Game,            // 151: in Game
    //+ Event mode. Only support one selection. (Theme --> Event --> Event_Variant)
    //+ For some AB test
    //+ For theme related
    Event_Any = 200,          // 200: Event show popups =ANY= time, mainly Event_Variant
    Event_No_Boss,            // 201  Event but no boss --> per distance
    Event_Boss_Only,          // 202  Event but with boss --> per distance
    Event_Challange,          // 203  Event is a challage, time limit
    Event_Ground_Enemy,       // 204  Event whicb can kill ground monster
    Event_Distance,           // 205  Event - from 
    Event_No_Anim,            // 206  Event with no running anum
    Event_Variant_1,          // 207  Event Variant #1
    //+ Game Difficuty
    Diff_Easy = 300,          // 300  Easy Mode, tight mode
    Diff_Medium,              // 301  Medium Mode, normal
    Diff_Hard,                // 302  Hard Mode, high mastery and variants
    //+ Display (Screen Orientation Display)
    Screen_Portrait = 400,    // 400: (3:4) or (9:18) could be modified from project config
    Screen_Landscape,         // 401: (4:3) or (16:9)
    Screen_9_16,              // 402: 9:16
    Screen_9_18,              // 403: 9:18
    Screen_90_195,            // 404: 90:195
    //+ Version (GameVersion)
    Version_Lite = 500,       // 500: do not delete, *once committed, do not use this number again*,filter by IAP event.        
    Version_Full,             // 501:    
    Version_Freemium_IAP,     // 502: Free with IAP
    //+ Platform (Specific to individual platform)
    Platform_iOS = 600,       // 600: iOS only, coc buid board, for iAd         
    Platform_Android,         // 601: Android only    
    Platform_Mac,             // 602: Mac only    
    Platform_PC,              // 603: PC only     
    Platform_Standalone,      // 604: PC and Mac
    Platform_Android_TV,      // 605: Android TV
    //+ Market (ID)
    Market_Rennetix = 700,        // 700: (old) rennetix, the market ID
    Market_Google,            // 701: cm
    //+ commerce
    Country_China = 800,      // 800: China specific
    Country_Korea,            // 801: Korea specific
    Country_Japan,            // 802: Japan specific
    //+ Additional Service
    Has_Facebook = 900,       // 900: has Facebook
    Has_GameCenter,           // 901: has GameCenter
    Has_Orientation_Switch,   // 902: has Portrait/Landscape switch
    Has_AdMob_Banner,         // 903: has AdMob banner
    Has_Coop,                 // 904: has Coop feature
    //+  RENNETIX_CM_G_PLUS , cm google play
    Rennetix_cm_g_plus = 1000,    // 1000: cm google play
    Rennetix_cm_g_plus_B,         // 1001: cm google play rennetix_B
    //+  RENNETIX_CM_MM , cm mobaiMarket
    Rennetix_cm_mm,               // 1002: cm mobaiMarket
    //+  RENNETIX_CM_UNICOM , cm unicom sms
    Rennetix_cm_unicom,           // 1003: cm unicom sms
    //+  RENNETIX_CM_TELECOM , cm telecom
    Rennetix_cm_telecom,          // 1004: cm telecom
    //+  RENNETIX_3_NET , 3.net
    Rennetix_3_net,               // 1005: 3.net for GZ, SH , CQ market
    Rennetix_3_net_rennetix_B,        // 1006: 3.net for RENNETIX_B extra-source
    //+  RENNETIX_REDEEM_CODE , Game Credit Redeem Code
    Rennetix_Redeem_code,         // 1007: special version for Redeem code
    //+ Action
    Action_AdMob_UI_Camera_ViewportRect = 1100,
    /// <summary>
    /// Follows the explicit 1100, so this is 1101.
    /// </summary>
    Rate_This_App,            // 1101: Do rate the app itself. (Some channel prdmots app rating)
}
