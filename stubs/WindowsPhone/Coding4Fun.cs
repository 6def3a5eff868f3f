// Stand-in for the Coding4Fun.Phone.Controls prompts: this headless phone shows a prompt by writing
// its message to standard output.
using System;

namespace Coding4Fun.Phone.Controls
{
    public abstract class Prompt
    {
        public string Message { get; set; }

        public void Show()
        {
            Console.WriteLine(Message);
        }
    }

    public class MessagePrompt : Prompt
    {
    }

    public class ToastPrompt : Prompt
    {
    }
}
