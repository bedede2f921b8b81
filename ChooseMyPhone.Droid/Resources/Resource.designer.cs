// The Resource class that the Android build generates from Resources/ (ids as aapt assigns them).
namespace ChooseMyPhone.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int Business = 0x7f020000;
            public const int Dragindicator = 0x7f020001;
            public const int Icon = 0x7f020002;
            public const int Next = 0x7f020003;
            public const int Personal = 0x7f020004;
            public const int Previous = 0x7f020005;
            public const int Refresh = 0x7f020006;
        }
    }
}
