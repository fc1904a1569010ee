/*
 * Serializable user profile. LearningStatement builds the xAPI actor from its email, first_name
 * and last_name.
 */
using System;

[Serializable]
public class User
{
    public string message;
    public int user_id;
    public string email;
    public string username;
    public string first_name;
    public string last_name;
    public string birthday;
    public int age;
    public int school_type;
    public string language;
    public string profile_pic;
    public string gender;
}
