// Stand-in for the Facebook Graph server: a small in-memory graph seeded from JSON (graph.json
// beside it: the player, friends and their scores, invitable friends, requests to the player).
// It answers the paths the game asks for, keeps the player's best score, deletes answered
// requests, records the requests and shares sent, and fails when the device is offline, before
// login where login is needed, and on a path it does not know.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    public static class GraphServer
    {
        static JsonObject graph;
        static int lastId;
        /// <summary>The requests and shares sent, a line each.</summary>
        public static List<string> Sent = new List<string>();

        public static void Load(string json) { graph = JsonNode.Parse(json).AsObject(); }

        internal static string PlayerId { get { return (string)Player["id"]; } }
        static JsonObject Player { get { return graph["player"].AsObject(); } }
        static IEnumerable<JsonObject> Friends { get { return graph["friends"].AsArray().Select(f => f.AsObject()); } }
        static JsonArray Requests { get { return graph["apprequests"].AsArray(); } }
        static JsonObject Named(string id)
        {
            JsonObject user = Friends.Prepend(Player).First(u => (string)u["id"] == id);
            return new JsonObject { ["id"] = id, ["name"] = (string)user["name"] };
        }

        internal static Result Reachable(bool needsLogin)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) return Fail("Network unreachable");
            if (needsLogin && !FB.IsLoggedIn) return Fail("An active access token must be used");
            return new Result();
        }

        static Result Fail(string error)
        {
            Engine.Print("[graph] error: " + error);
            return new Result { Error = error, RawResult = "", ResultDictionary = new Dictionary<string, object>() };
        }

        internal static Result Answer(JsonNode body)
        {
            string raw = body.ToJsonString();
            return new Result { RawResult = raw, ResultDictionary = (Dictionary<string, object>)Json.Deserialize(raw) };
        }

        static JsonObject Data(IEnumerable<JsonNode> items) { return new JsonObject { ["data"] = new JsonArray(items.ToArray()) }; }

        internal static Result Call(string query, HttpMethod method, IDictionary<string, string> form)
        {
            // Anything after '?' is dropped, so fields or limit parameters change nothing here,
            // unlike the Graph API, which honours them.
            string[] path = query.Split('?')[0].Trim('/').Split('/');
            string id = path[0];
            bool picture = path.Length == 2 && path[1] == "picture";
            Result reach = Reachable(!picture);
            if (reach.Error != null) return reach;
            JsonObject request = path.Length == 1 ? Requests.Select(r => r.AsObject()).FirstOrDefault(r => (string)r["id"] == id) : null;
            switch (method + " " + (picture ? "picture" : request != null ? "request" : string.Join("/", path)))
            {
                case "GET app/scores":
                    return Answer(Data(Friends.Prepend(Player).Where(u => u["score"] != null).OrderByDescending(u => (int)u["score"])
                        .Select(u => new JsonObject { ["score"] = (int)u["score"], ["user"] = Named((string)u["id"]) })));
                case "GET me/friends":
                    return Answer(Data(Friends.Select(f => Named((string)f["id"]))));
                case "GET me/invitable_friends":
                    return Answer(Data(graph["invitable_friends"].AsArray().Select(f => f.DeepClone())));
                case "GET me/apprequests":
                    return Answer(Data(Requests.Select(r => new JsonObject
                    {
                        ["id"] = (string)r["id"], ["from"] = Named((string)r["from"]), ["to"] = Named(PlayerId),
                        ["message"] = (string)r["message"], ["object"] = r["object"].DeepClone()
                    })));
                case "POST me/scores":
                    int score = int.Parse(form["score"]);
                    if (Player["score"] == null || score > (int)Player["score"]) Player["score"] = score;
                    return Answer(new JsonObject { ["success"] = true });
                // The picture is a blank 128 by 128 texture named by the id, where the Graph
                // returns the user's photo.
                case "GET picture":
                    Result image = Answer(new JsonObject());
                    image.Texture = new Texture2D(128, 128) { name = id };
                    return image;
                case "GET request":
                    return Answer(new JsonObject { ["id"] = id, ["from"] = Named((string)request["from"]), ["object"] = request["object"].DeepClone() });
                case "DELETE request":
                    Requests.Remove(request);
                    return Answer(new JsonObject { ["success"] = true });
            }
            return Fail("Unknown path " + method + " " + query);
        }

        /// <summary>An app request from the player; no recipients is an error.</summary>
        internal static Result Request(string kind, string message, string objectId, IEnumerable<string> to)
        {
            Result reach = Reachable(true);
            if (reach.Error != null) return reach;
            // With no recipients the stub fails, while the SDK's request dialog lets the person
            // pick friends.
            if (to == null || !to.Any()) return Fail("No recipients");
            string id = "request" + (++lastId);
            Sent.Add(kind + " to " + string.Join(",", to) + (objectId == null ? "" : " (" + objectId + ")") + ": " + message);
            Engine.Print("[facebook] sent " + Sent.Last());
            return Answer(new JsonObject { ["request"] = id, ["to"] = new JsonArray(to.Select(t => (JsonNode)t).ToArray()) });
        }

        internal static Result Share(string text)
        {
            Result reach = Reachable(false);
            if (reach.Error != null) return reach;
            Sent.Add("share " + text);
            Engine.Print("[facebook] shared " + text);
            return Answer(new JsonObject { ["postId"] = "post" + (++lastId) });
        }
    }
}
