// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using System.Text;

namespace TinCan.Documents
{
    /// <summary>The body RemoteLRS posts for a statement: its JSON as UTF-8 bytes, with its content type.</summary>
    public class StatementDocument
    {
        public const string JsonContentType = "application/json";

        public string contentType { get; }
        public byte[] content { get; }

        public StatementDocument(Statement statement)
        {
            contentType = JsonContentType;
            content = Encoding.UTF8.GetBytes(statement.ToJSON());
        }
    }
}
