/*
 * Tracks whether the device can reach the internet by combining Unity's reachability flag with
 * periodic pings to a short host list. Update starts CheckConnectionCR every checkPeriod seconds,
 * but only when no check is running. That coroutine pings all hosts at once and stops waiting at
 * the first reply, or once every ping has finished or timed out. The result feeds the static
 * Connected property and, when the state changes from lost to connected, the InternetReconnected
 * event. The singleton is assigned in Awake, so until an instance has woken, the static accessors
 * report false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using VelvoNia.Helpers;

namespace VelvoNia.Helpers
{
    public class ConnectionChecker : MonoBehaviour
    {
        #region Variables --------
        //these are values that are ok even for playing in a dodgy internet connection
        private const float checkPeriod = 15;
        /// <summary>
        /// The number of seconds a ping may take before it counts as failed.
        /// </summary>
        private const float maxResponseTime = 5;

        private bool lostConnection = false;
        private float lastCheckTime = 0;
        /// <summary>
        /// False until a full check has finished; it is reset when the app resumes.
        /// </summary>
        private bool firstTimeChecked = false;

        private static List<string> pingAddresses = new List<string>()
        {
            "8.8.8.8",
            "8.8.4.4",
            "202.108.22.220",
        };

        private static ConnectionChecker s_instance = null;

        bool hasInternetConnection = true;
        /// <summary>
        /// True while no CheckConnectionCR is running, so Update never starts overlapping checks.
        /// </summary>
        bool finished = true; 
        #endregion

        #region Constructors ---------------
        private ConnectionChecker()
        {

        }

        #endregion

        #region Events --------------------
        public delegate void ConnectionEventHandler();
        public static event ConnectionEventHandler InternetReconnected;

        #endregion

        #region Accessors ---------------------

        static public ConnectionChecker Instance
        {
            get
            {
                return s_instance;
            }
        }

        void OnApplicationPause( bool pause )
        {
            if( pause )
                return;

            // On resume the flags are reset and a check is forced. Because lostConnection is
            // cleared, a successful result from this check does not raise InternetReconnected.
            lostConnection = false;

            hasInternetConnection = true;

            firstTimeChecked = false;

            CheckConnection();
        }

        // ============================================================================================================

        public static bool FirstTimeChecked
        {
            get
            {
                if( Instance != null )
                {
                    return Instance.firstTimeChecked;
                }

                return false;
            }
        }

        #endregion

        #region MonoBehaviour overrides ------------------

        void Awake()
        {
            s_instance = this;

            CheckConnection();
        }

        void OnDestroy()
        {
            s_instance = null;
        }

        void Start()
        {

        }

        void Update()
        {
            // For example, with checkPeriod 15 and lastCheckTime 100, the next check starts on the
            // first frame after 115.
            if( finished && ( Time.time - lastCheckTime > checkPeriod ) )
            {
                StartCoroutine( CheckConnectionCR() );
            }
            else if( FastCheckOK == false )
            {
                hasInternetConnection = false;
            }
        }
        #endregion

        #region PRIVATE METHODS -----------------------------------------
        private bool FastCheckOK
        {
            get
            {
                switch( Application.internetReachability )
                {
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                        return true;
                    case NetworkReachability.ReachableViaLocalAreaNetwork:
                        return true;
                    default:
                        return false;
                }
            }
        }

        // ============================================================================================================

        IEnumerator CheckConnectionCR()
        {
            finished = false;

            if( FastCheckOK == false )
            {
                hasInternetConnection = false;
            }
            else
            {
                bool ok = false;

                int counter = 0;
                foreach( var pingAddress in pingAddresses )
                {
                    counter++;
                    // All pings run at the same time; counter counts the ones still outstanding,
                    // and each callback ORs in its result and decrements the counter.
                    StartCoroutine( CheckIPAddressPing
                                    ( pingAddress, ( res ) => { ok |= res; counter--; } ) );
                }

                // Waits until the first success, or until every ping has reported; with a 5-second
                // timeout per ping this takes a little over 5 seconds at most.
                while( counter > 0 && !ok )
                {
                    yield return null;
                }

                hasInternetConnection = ok;
            }

            lastCheckTime = Time.time;
            if( hasInternetConnection == false )
            {
                // A failed check is back-dated by 10 seconds, so the retry comes after about 5
                // seconds instead of 15. A check ending at 100 sets lastCheckTime to 90, so the
                // next check starts after 105.
                lastCheckTime -= 10;
            }

            finished = true;
            firstTimeChecked = true;

            // The event fires only when a failed check is followed by a successful one.
            if( lostConnection && hasInternetConnection )
            {
                OnConnectionReconnected();
            }

            lostConnection = !hasInternetConnection;
            yield return null;
        }
        // ============================================================================================================

        IEnumerator CheckIPAddressPing( string pingAddress, Action<bool> callback )
        {
            Ping ping = new Ping( pingAddress );
            bool ok = false;
            if( ping != null )
            {
                float pingStartTime = Time.time;

                // Polled once per frame until the ping finishes or the timeout passes; only a
                // finished ping counts as success.
                while( ping.isDone == false &&
                      ( Time.time - pingStartTime < maxResponseTime ) )
                {
                    yield return null;
                }

                if( ping.isDone )
                {
                    ok = true;
                }
            }

            Logger.LogInfo( pingAddress + " " + ok );
            callback( ok );
        }
        #endregion

        #region PUBLIC METHODS ----------------

        public void OnConnectionReconnected()
        {
            Logger.LogInfo( "OnConnectionReconnected event fired" );

            if( InternetReconnected != null )
            {
                InternetReconnected();
            }
        }

        public void CheckConnection()
        {
            // Back-dating by one second more than checkPeriod makes Update start a check on the
            // next frame in which no check is running.
            lastCheckTime = Time.time - checkPeriod - 1;
        }
        // ============================================================================================================

        #endregion
        public static bool Connected
        {
            get
            {
                if( Instance != null )
                {
                    // The last ping result and the current reachability flag must both be true, so
                    // a network loss shows up here immediately.
                    return ( Instance.hasInternetConnection && Instance.FastCheckOK );
                }

                return false;
            }
        }

    }

}
