/*
 * Shape of the api/user JSON reply: a user id and an optional current meeting id.
 */
namespace LorbeNex.DTO
{
    public class UserInfo
    {
        public User user { get; set; }
    }

    public class User
    {
        public int id { get; set; }
        public int? current_meeting_id { get; set; }
    }
}
