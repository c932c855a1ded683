/*
 * Stands in for the Microsoft Surface SDK 1.0, the touch table's device SDK, which no registry
 * serves: only the members the board uses. Contacts come from the table's hardware, so nothing
 * here raises ContactUp; the buttons work by Click.
 */
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/surface/2008", "Microsoft.Surface.Presentation.Controls")]

namespace Microsoft.Surface.Presentation
{
    using System;

    public class ContactEventArgs : EventArgs
    {
    }

    public delegate void ContactEventHandler(object sender, ContactEventArgs e);
}

namespace Microsoft.Surface.Presentation.Controls
{
    using System.Windows.Controls;

    public class SurfaceUserControl : UserControl
    {
    }

    public class SurfaceButton : Button
    {
#pragma warning disable 0067 // raised by the table's hardware only
        public event ContactEventHandler ContactUp;
#pragma warning restore 0067
    }
}
