using System.Collections.Generic;
using Facebook.MiniJSON;

namespace FBIntegration
{
    public static class Util
    {
        /// <summary>
        /// The object of a Graph answer.
        /// </summary>
        public static Dictionary<string, object> DeserializeJSONRequest(string response)
        {
            return Json.Deserialize(response) as Dictionary<string, object>;
        }

        /// <summary>
        /// The Graph path of a profile picture.
        /// </summary>
        public static string GetPictureURL(string facebookID, int width, int height)
        {
            return string.Format("/{0}/picture?width={1}&height={2}", facebookID, width, height);
        }
    }
}
