using System.Collections.Generic;

namespace Belberel.Social.Abstractions.Data
{
    /// <summary>
    /// The outcome of a social sign-in, handed to the button's commands.
    /// </summary>
    public class SocialDataContainer
    {
        public SocialDataContainer(bool isSuccess, Dictionary<string, string> data)
        {
            IsSuccess = isSuccess;
            Data = data;
        }

        public bool IsSuccess { get; }

        public Dictionary<string, string> Data { get; }

        public int Code { get; set; }

        public string Message { get; set; }
    }
}
