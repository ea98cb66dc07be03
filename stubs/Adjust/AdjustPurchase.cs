// Stands in for Adjust's purchase verification SDK for Unity (com.adjust.sdk.purchase): init, helpers and its JSON parser over System.Text.Json.
using System;
using System.Text.Json;
using UnityEngine;

namespace com.adjust.sdk.purchase
{
    public enum ADJPEnvironment { Production }
    public enum ADJPLogLevel { Error }
    public enum ADJPVerificationState { ADJPVerificationStatePassed, ADJPVerificationStateFailed, ADJPVerificationStateUnknown, ADJPVerificationStateNotVerified }

    public class ADJPConfig
    {
        public ADJPConfig(string appToken, ADJPEnvironment environment) { }

        public void SetLogLevel(ADJPLogLevel logLevel) { }
    }

    public class AdjustPurchase : MonoBehaviour
    {
        public static void Init(ADJPConfig config) { }
    }

    public static class ADJPUtils
    {
        public const string KeyMessage = "message";
        public const string KeyStatusCode = "status_code";
        public const string KeyVerificationState = "verification_state";

        /// <summary>The value under key as text, or null when there is none.</summary>
        public static string GetJsonString(JSONNode node, string key)
        {
            JSONNode value = node == null ? null : node[key];
            return value == null ? null : value.Value;
        }

        public static ADJPVerificationState? StringToVerificationState(string state)
        {
            ADJPVerificationState result;
            if (state != null && Enum.TryParse(state, out result) && Enum.IsDefined(typeof(ADJPVerificationState), result)) return result;
            return null;
        }
    }

    public static class JSON
    {
        /// <summary>The parsed node, or null when the text is not JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON))
                {
                    return new JSONNode(doc.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class JSONNode
    {
        readonly JsonElement m_Element;

        internal JSONNode(JsonElement element) { m_Element = element; }

        /// <summary>The member of an object by name; null when absent or not an object.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement value;
                if (m_Element.ValueKind == JsonValueKind.Object && aKey != null && m_Element.TryGetProperty(aKey, out value)) return new JSONNode(value);
                return null;
            }
        }

        /// <summary>A string as its text; a number, bool or null as written; an object or array as its JSON.</summary>
        public string Value
        {
            get { return m_Element.ValueKind == JsonValueKind.String ? m_Element.GetString() : m_Element.GetRawText(); }
        }
    }
}
