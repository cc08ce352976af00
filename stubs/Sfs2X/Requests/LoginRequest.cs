// Stand-in for the SmartFoxServer 2X client (Sfs2X): logs in to a zone ({"t":"login","zone","user","pass","params"}).
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class LoginRequest : BaseRequest
    {
        readonly string userName;
        readonly string password;
        readonly string zoneName;
        readonly ISFSObject parameters;

        /// <summary>
        /// Sfs2X's shorter overloads (user name only, user and password, or no params) are absent
        /// here.
        /// </summary>
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WriteString("t", "login");
            writer.WriteString("zone", zoneName);
            writer.WriteString("user", userName);
            writer.WriteString("pass", password);
            writer.WritePropertyName("params");
            SFSJson.Write(writer, parameters ?? SFSObject.NewInstance());
            writer.WriteEndObject();
        }
    }
}
