using System;
using System.Collections.Generic;
using Org.Json;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Android.Extensions.Time
{
    public static class TimeExtensions
    {
        /// <summary>
        /// Converts database node into a JSON object
        /// </summary>
        /// <param name="node">Database node</param>
        /// <returns>JSON object</returns>
        public static JSONObject ConvertDataToJSON(this DeltaNode node)
        {
            TimeDelta data = (TimeDelta) node.GetData();
            JSONObject result = new JSONObject();
            try
            {
                result.Put("id", data.GetId());
                result.Put("key", data.GetKey());
                long? delta = data.GetDelta();
                // A null delta is written through Put with null. A later GetLong("delta") then
                // fails and reads back as null.
                result.Put("delta", delta.HasValue ? (Java.Lang.Object)delta.Value : null);
            }
            catch (JSONException e)
            {
                Console.Error.WriteLine(e);
            }
            return result;
        }

        /// <summary>
        /// Sets DeltaNode's data from json object
        /// </summary>
        /// <param name="node">DeltaNode</param>
        /// <param name="json">Json object</param>
        public static void ConvertJSONToData(this DeltaNode node, JSONObject json)
        {
            // Data is cleared first, so a null json leaves the node with no data instead of stale
            // data.
            node.SetData(null);
            if (json == null) return;

            // Missing fields fall back to null delta, null key and id -1, so partial records still
            // load.
            TimeDelta data = new TimeDelta(GetDeltaFromJSON(json), GetKeyFromJSON(json));
            data.SetId(GetIdFromJSON(json));
            node.SetData(data);
        }

        /// <summary>
        /// Gets delta field from json object
        /// </summary>
        /// <param name="json">Json object</param>
        /// <returns>Delta field</returns>
        private static long? GetDeltaFromJSON(JSONObject json)
        {
            try
            {
                return json.GetLong("delta");
            }
            catch (JSONException e)
            {
                Console.Error.WriteLine(e);
            }
            return null;
        }

        /// <summary>
        /// Gets key field from json object
        /// </summary>
        /// <param name="json">Json object</param>
        /// <returns>Key field value or null if not found</returns>
        private static string GetKeyFromJSON(JSONObject json)
        {
            try
            {
                return json.GetString("key");
            }
            catch (JSONException e)
            {
                Console.Error.WriteLine(e);
            }
            return null;
        }

        /// <summary>
        /// Gets id field from json object
        /// </summary>
        /// <param name="json">Json object</param>
        /// <returns>id field or -1 if not found</returns>
        private static int GetIdFromJSON(JSONObject json)
        {
            try
            {
                return json.GetInt("id");
            }
            catch (JSONException e)
            {
                Console.Error.WriteLine(e);
            }
            // -1 marks an id that was missing or could not be read.
            return -1;
        }

        /// <summary>
        /// Converts base node's data into a JSON object
        /// </summary>
        /// <returns>JSON object</returns>
        public static JSONObject BaseConvertDataToJSON()
        {
            return new JSONObject();
        }

        /// <summary>
        /// Converts database node into a JSON object
        /// </summary>
        /// <param name="node">Database node</param>
        /// <returns>JSON object</returns>
        public static JSONObject ConvertNodeToJSON(this Node node)
        {
            JSONObject json = new JSONObject();
            try
            {
                // Any node that is not a DeltaNode is stored with an empty data object, which
                // keeps the JSON shape the same.
                if (node is DeltaNode) json.Put("data", ConvertDataToJSON(node as DeltaNode));
                else json.Put("data", new JSONObject());
                JSONArray children = new JSONArray();
                // Recursive, so the nesting depth follows the depth of the tree.
                foreach (Node child in node.GetChildren())
                {
                    children.Put(ConvertNodeToJSON(child));
                }
                json.Put("children", children);
            }
            catch (JSONException e)
            {
                Console.Error.WriteLine(e);
            }
            return json;
        }

        /// <summary>
        /// Converts JSON object into a node with his children
        /// </summary>
        /// <typeparam name="T">Type of node</typeparam>
        /// <param name="json">JSON object</param>
        /// <returns>Root node</returns>
        public static Node ConvertJSONToNode<T>(JSONObject json) where T : Node, new()
        {
            // The data and children keys are required. Any error makes the whole subtree null, not
            // a partial node.
            try
            {
                T node = new T();
                JSONObject data = json.GetJSONObject("data");
                if (node is DeltaNode) ConvertJSONToData(node as DeltaNode, data);
                JSONArray children = json.GetJSONArray("children");
                for (int i = 0; i < children.Length(); i++)
                {
                    JSONObject child = children.GetJSONObject(i);
                    // Every child is built as T. A child that fails comes back null, and then the
                    // whole subtree is null too.
                    Node childNode = ConvertJSONToNode<T>(child);
                    if (childNode == null) return null;
                    // Children are linked only through SetParent, so the parent's child list
                    // depends on SetParent updating it.
                    childNode.SetParent(node);
                }
                return node;
            }
            catch (ArgumentException e)
            {
                Logger.Log<Node>("error", e);
            }
            catch (MemberAccessException e)
            {
                Logger.Log<Node>("error", e);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Logger.Log<Node>("error", e);
            }
            catch (JSONException e)
            {
                Logger.Log<Node>("error", e);
            }
            return null;
        }

        /// <summary>
        /// Converts forest into a JSON string
        /// </summary>
        /// <param name="forest">Forest</param>
        /// <returns>JSON string</returns>
        public static string ConverForestToJSON(this IList<DeltaNode> forest)
        {
            JSONArray json = new JSONArray();
            
            // A null forest is written as "[]".
            if (forest == null) return json.ToString();

            foreach (DeltaNode child in forest)
            {
                json.Put(ConvertNodeToJSON(child));
            }
            return json.ToString();
        }

        /// <summary>
        /// Converts JSON string into a forest
        /// </summary>
        /// <param name="json">JSON string</param>
        /// <returns>Forest</returns>
        public static IList<DeltaNode> ConvertJSONToForest(this string json)
        {
            // Null or malformed JSON gives an empty list. An entry that fails to convert is added
            // as null.
            if (json == null)
                return new List<DeltaNode>();
            try
            {
                List<DeltaNode> forest = new List<DeltaNode>();
                JSONArray array = new JSONArray(json);
                for (int i = 0; i < array.Length(); i++)
                {
                    forest.Add((DeltaNode)ConvertJSONToNode<DeltaNode>(array.GetJSONObject(i)));
                }
                return forest;
            }
            catch (JSONException e)
            {
                Console.Error.WriteLine(e);
            }
            return new List<DeltaNode>();
        }
    }
}
