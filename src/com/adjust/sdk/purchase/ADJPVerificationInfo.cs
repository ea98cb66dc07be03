/*
 * Holds a purchase verification result parsed from a JSON string into a message, a status code and
 * a verification state.
 */
using UnityEngine;

namespace com.adjust.sdk.purchase
{
	public class ADJPVerificationInfo
	{
		public int StatusCode { get; set; }
		public string Message { get; set; }
		public ADJPVerificationState? VerificationState { get; set; }

		public ADJPVerificationInfo() { }

		public ADJPVerificationInfo(string jsonString)
		{
			JSONNode jsonNode = JSON.Parse(jsonString);
			// Unparsable JSON leaves the defaults: StatusCode 0, and null Message and
			// VerificationState.
			if (jsonNode == null) {
				return;
			}

			this.Message = ADJPUtils.GetJsonString(jsonNode, ADJPUtils.KeyMessage);

			string statusCode = ADJPUtils.GetJsonString(jsonNode, ADJPUtils.KeyStatusCode);
			string verificationState = ADJPUtils.GetJsonString(jsonNode, ADJPUtils.KeyVerificationState);

			// int.Parse throws when the status code text is null or not an integer.
			StatusCode = int.Parse(statusCode);
			VerificationState = ADJPUtils.StringToVerificationState(verificationState);
		}
	}
}
