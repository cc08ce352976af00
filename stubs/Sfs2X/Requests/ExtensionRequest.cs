// Stand-in for the SmartFoxServer 2X client (Sfs2X): a command for the zone's extension ({"t":"ext","cmd","params"}).
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class ExtensionRequest : BaseRequest
    {
        readonly string extCmd;
        readonly ISFSObject parameters;

        /// <summary>
        /// Sfs2X's overloads taking a room and a UDP flag are absent here.
        /// </summary>
        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            this.extCmd = extCmd;
            this.parameters = parameters;
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WriteString("t", "ext");
            writer.WriteString("cmd", extCmd);
            writer.WritePropertyName("params");
            SFSJson.Write(writer, parameters ?? SFSObject.NewInstance());
            writer.WriteEndObject();
        }
    }
}
