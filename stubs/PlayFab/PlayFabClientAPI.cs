// Stand-in for the PlayFab client SDK: log-in with a custom id succeeds with a local PlayFab id made from that id (a new
// account the first time in this data folder); coupon redemption finds no such coupon and answers PlayFab's error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum PlayFabErrorCode { CouponCodeNotFound = 1142, NotAuthenticated = 1074 }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public string GenerateErrorReport() => Error + ": " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        static string playFabId;

        /// <summary>
        /// CreateAccount is ignored and errorCallback is never called, so log-in always succeeds,
        /// with resultCallback run before this method returns. PlayFab answers asynchronously, and
        /// fails with AccountNotFound when CreateAccount is not true and no account has that custom
        /// id.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(request.CustomId ?? ""))).Substring(0, 16);
            string known = Path.Combine(Application.persistentDataPath, "playfab-account");
            bool created = !File.Exists(known);
            File.WriteAllText(known, id);
            playFabId = id;
            resultCallback?.Invoke(new LoginResult { PlayFabId = id, NewlyCreated = created });
        }

        public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (playFabId == null)
                errorCallback?.Invoke(new PlayFabError { HttpCode = 401, Error = PlayFabErrorCode.NotAuthenticated, ErrorMessage = "Must be logged in to call this method" });
            else
                errorCallback?.Invoke(new PlayFabError { HttpCode = 400, Error = PlayFabErrorCode.CouponCodeNotFound, ErrorMessage = "Coupon code not found" });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; }
    public class LoginResult { public string PlayFabId; public bool NewlyCreated; }
    public class RedeemCouponRequest { public string CouponCode; }
    public class RedeemCouponResult { public List<ItemInstance> GrantedItems; }
    public class ItemInstance { public string ItemId, DisplayName; }
}
