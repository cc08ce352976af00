/*
 * A text AGameResource: its type always answers GRType.Text, with fields for the text and a string
 * callback.
 */
using System;

namespace Studio.Resource2D
{
    public class GRText : AGameResource
    {
        public string Text;
        public Action<string> onComplete;

        public override GRType type
        {
            get { return GRType.Text; }
        }
    }
}
