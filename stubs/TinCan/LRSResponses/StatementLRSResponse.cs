// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

namespace TinCan.LRSResponses
{
    /// <summary>What RemoteLRS.SaveStatement reports: success, or the reason it failed.</summary>
    public class StatementLRSResponse
    {
        /// <summary>True when the LRS answered with a 2xx status.</summary>
        public bool success { get; set; }

        /// <summary>On failure: the HTTP status and the answer's body, or the transport error's message.</summary>
        public string errMsg { get; set; }

        /// <summary>On success: the statement sent, with its id.</summary>
        public Statement content { get; set; }
    }
}
