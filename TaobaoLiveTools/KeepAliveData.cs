/*
 * Plain field containers: KeepAliveData carries an id, a version and a nested UserInfos record
 * with user id, nickname and phone.
 */
namespace TaobaoLiveTools
{
    class KeepAliveData
    {
        public string id;
        public string version;
        public UserInfos userInfo;

    }

    class UserInfos
    {
        public string userId;
        public string nickname;
        public string phone;
    }
}
