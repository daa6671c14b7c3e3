/*
 * Stores the current user's profile in static fields shared by the whole process. Instances carry
 * no data. ExpiredDate starts at the time the class is initialized.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace TaobaoLiveTools
{
    public class UserInfo
    {
        public static string UserId = string.Empty;
        public static string UserIcon = string.Empty;
        public static string NickName = string.Empty;
        public static string Phone = string.Empty;
        public static DateTime ExpiredDate = DateTime.Now;

        public UserInfo()
        {
        }
    }
}
