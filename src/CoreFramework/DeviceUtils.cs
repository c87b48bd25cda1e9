using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CoreFramework
{
    public static class DeviceUtils
    {
        /// <summary>
        /// The device's advertising ID, derived from its unique identifier so it is stable.
        /// Answers on a later frame, always.
        /// </summary>
        public static void RetrieveAdvertisingID(Action<string> callback)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes("advertising:" + SystemInfo.deviceUniqueIdentifier));
            }
            string advertisingID = new Guid(hash).ToString();
            GlobalDirector.CallAfterSeconds(0f, () => callback.SafeInvoke(advertisingID));
        }
    }
}
