/*
 * Serializable data holder for a user's account and profile fields after login. profile_pic,
 * src_url, remember_token and verify_token are typed object, so they accept a value of any type.
 */
using System;

namespace Altelio
{
    [Serializable]
    public class PostLoginData
    {
        public int id;
        public string first_name;
        public string middle_name;
        public string last_name;
        public string username;
        public string email;
        public DateTime birthday;
        public string birthplace;
        public string gender;
        public string phone;
        public object profile_pic;
        public string profile_url;
        public string website_url;
        public object src_url;
        public object remember_token;
        public object verify_token;
        public bool status;
        public bool verify_email;
    }
}
