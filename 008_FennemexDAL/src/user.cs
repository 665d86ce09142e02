/*
 * Defines the user record with `id` as its key, and a static login routine that stores the
 * signed-in user for the whole process. `Login` queries `FennemexEntities.Instance` for rows
 * matching both user name and password, then takes the first one whose `enabled` is 1. It calls
 * `retrievePermissions` on that user and stores it in `Loginer`, so callers can read `Loginer`
 * once `Login` returns true. Failures are reported through `errMsg` instead.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Fennemex.DAL
{
    public class user
    {
        /// <summary>
        /// Static, so one value is shared by every caller; only a successful `Login` assigns it.
        /// </summary>
        public static user Loginer { get; set; }

        public bool IsSuperAdmin
        {
            // `sign` is nullable, so a null compares unequal to 0 and gives false; sign 0 gives
            // true, sign 1 gives false.
            get { return this.sign == 0 ? true : false; }            
        }

        public static bool Login(string userName, string pwd,out string errMsg)
        {
            errMsg = "";
            bool ret = false;
            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();
            FennemexEntities db = FennemexEntities.Instance;
            try
            {
                // Filters on both fields but leaves `enabled` for the next step, so a disabled
                // account can be told apart from a wrong name or password.
                var lstUser = db.User.Where(o => o.username == userName && o.password == pwd).ToList();

                if (lstUser.Count > 0)
                {
                    // Only `enabled == 1` counts; a null or 0 skips the row, and if several rows
                    // match, the first enabled one wins.
                    var user = lstUser.Where(o => o.enabled == 1).FirstOrDefault();
                    if (user != null) 
                    {
                        // Permissions are fetched before `Loginer` is assigned.
                        retrievePermissions(user);
                        Loginer = user; //将该用户记录下来
                        // Stopped only on success, so the logged time covers the query and the
                        // permission step.
                        stopWatch.Stop();

                        string txt = CommonValues.Langs["Login"] + "," + userName + ",";
                        log.logParam(CommonValues.Langs["USER_NAME"], txt, "", stopWatch.ElapsedMilliseconds, userName, CommonValues.Langs["USER_PWD"], "", "info", "auth");

                        ret = true;
                    }
                    else
                    {
                        // `errMsg` gets a key string here and below; only the exception path
                        // stores raw message text.
                        errMsg = "USER_DISABLED";
                    }
                }
                else
                {
                    errMsg = "USER_USR_OR_PWD_WRONG";
                }
            }
            catch (System.Data.DataException ex)
            {
                // Only `DataException` is caught; any other exception propagates to the caller.
                errMsg = ex.Message;
            }

            return ret;
        }

        public void Logout()
        {
            //我们这里没有什么要做的
        }

        ///
        ///  获取权限
        /// 
        private static void retrievePermissions(object logon)
        {
        }

        [Key]
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }
        public string username
        {
            get { return _username; }
            set
            {
                _username = value;
            }
        }
        public string password
        {
            get { return _password; }
            set
            {
                _password = value;
            }
        }
        public string realname
        {
            get { return _realname; }
            set
            {
                _realname = value;
            }
        }
        /// <summary>
        /// Read by `IsSuperAdmin`.
        /// </summary>
        public int? sign
        {
            get { return _sign; }
            set
            {
                _sign = value;
            }
        }
        /// <summary>
        /// Read by `Login`, where only 1 allows sign-in.
        /// </summary>
        public int? enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
            }
        }
        public string introduction
        {
            get { return _introduction; }
            set
            {
                _introduction = value;
            }
        }
        public string signature
        {
            get { return _signature; }
            set
            {
                _signature = value;
            }
        }
        public Nullable<DateTime> createTime
        {
            get { return _createTime; }
            set
            {
                _createTime = value;
            }
        }
        public Nullable<DateTime> updateTime
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
            }
        }

        #region Model
        private int _id;
        private string _username;
        private string _password;
        private string _realname;
        private int? _sign;
        private int? _enabled;
        private string _introduction;
        private string _signature;
        private DateTime? _createTime;
        private DateTime? _updateTime;
        #endregion Model
    }
}
