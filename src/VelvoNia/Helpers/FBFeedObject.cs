using System.Collections.Generic;

namespace VelvoNia.Helpers
{
    /// <summary>
    /// Helper class to hold feed dialogue properties.
    /// </summary>
    public class FBFeedObject
    {
        // ====================================================================================
        /// <summary>
        /// Whether to include the value of FeedProperties when posting feed.
        /// </summary>
        public bool IncludeFeedProperties = false;

        // ====================================================================================
        /// <summary>
        /// Properties to be send when posting to wall.
        /// </summary>
        private Dictionary<string, string[]> feedProperties = new Dictionary<string, string[]>();
        
        // ====================================================================================
        /// <summary>
        /// Profile ID of the profile wherein to post on its wall
        /// </summary>
        public string FeedToId = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Hyperlink to position on the image, title and description of the feed.
        /// </summary>
        public string FeedLink = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Title of the feed.
        /// </summary>
        public string FeedLinkName = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Caption of the feed, located right below the title.
        /// </summary>
        public string FeedLinkCaption = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Description of the feed. Placed below the title/caption.
        /// </summary>
        public string FeedLinkDescription = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Image of the feed.
        /// </summary>
        public string FeedPicture = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// The Flash video/SWF file. If present then this would be the one to be played
        /// instead of the image.
        /// </summary>
        public string FeedMediaSource = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Name of the action to post in the second line of the feed.
        /// </summary>
        public string FeedActionName = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// Hyperlink to position on the first line of the action.
        /// </summary>
        public string FeedActionLink = string.Empty;
        
        // ====================================================================================
        /// <summary>
        /// User generated text box for referring to the app, usually for affiliate relation.
        /// </summary>
        public string FeedReference = string.Empty;

        // ====================================================================================
        /// <summary>
        /// Properties to be send when posting to wall.
        /// </summary>
        public Dictionary<string, string[]> FeedProperties
        {
            get
            {
                // The getter returns null unless IncludeFeedProperties is set, while the setter
                // stores its value regardless. A value set while the flag is off appears once the
                // flag is switched on.
                if( IncludeFeedProperties == true )
                {
                    return feedProperties;
                }

                return null;
            }

            set
            {
                feedProperties = value;
            }
        }
    }
}
