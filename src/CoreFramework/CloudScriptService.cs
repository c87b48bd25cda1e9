/*
 * Runs PlayFab cloud script functions and gives the caller the result as a string-keyed
 * dictionary. ToDictionary brings whatever the function returned into that shape. On an error the
 * function name and message are logged before the failure callback runs.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using CoreFramework.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace CoreFramework
{
    public class CloudScriptService : Service
    {
        /// <summary>
        /// Runs a cloud script function now. Exactly one callback comes; the success result may be
        /// null when the function returned nothing that reads as a JSON object.
        /// </summary>
        public void ImmediateCloudScript(string functionName, object args, Action<Dictionary<string, object>> onSuccess, Action onFailure)
        {
            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
            request.FunctionName = functionName;
            request.FunctionParameter = args;
            // The outcome arrives through PlayFabClientAPI's callbacks, so the caller's callbacks
            // run whenever PlayFab answers, not inside this call.
            PlayFabClientAPI.ExecuteCloudScript(request, result =>
            {
                onSuccess.SafeInvoke(ToDictionary(result.FunctionResult));
            }, error =>
            {
                Debug.LogError("CloudScriptService: " + functionName + " error: " + error.ErrorMessage);
                onFailure.SafeInvoke();
            });
        }

        static Dictionary<string, object> ToDictionary(object value)
        {
            // A null result, or one that is already a dictionary, passes through unchanged, so a
            // null result reaches onSuccess as null.
            if (value == null || value is Dictionary<string, object>)
            {
                return (Dictionary<string, object>)value;
            }
            // Other values become JSON text first: a string is taken as JSON as it stands, and
            // anything else is serialized with System.Text.Json before JsonWrapper parses it.
            string json = value as string;
            if (json == null)
            {
                json = JsonSerializer.Serialize(value);
            }
            try
            {
                return JsonWrapper.DeserializeDictionary(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
