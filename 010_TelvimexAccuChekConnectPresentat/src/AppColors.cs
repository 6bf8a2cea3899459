namespace Telvimex.AccuChekConnect.Presentation
{
    using System.Drawing;

    /// <summary>
    /// The app's shared colours, as platform-neutral colours that each platform turns into its own.
    /// The values follow the app's colour resources: blue above target, yellow below, red for
    /// hypos, green in range.
    /// </summary>
    public static class AppColors
    {
        public static readonly Color BackgroundColor = Color.FromArgb(0xF2, 0xF2, 0xF2);
        public static readonly Color MainTextColor = Color.FromArgb(0x4A, 0x4A, 0x4A);
        public static readonly Color DisabledTextColor = Color.FromArgb(0x9B, 0x9B, 0x9B);
        public static readonly Color GreenHighlightColor = Color.FromArgb(0x2E, 0x8B, 0x57);
        public static readonly Color RedStrikeThroughColor = Color.FromArgb(0xD0, 0x02, 0x1B);

        public static readonly Color HomeScreenAppBarColor = Color.FromArgb(0x00, 0x66, 0xCC);
        public static readonly Color HomeScreenMainTextColor = Color.FromArgb(0x4A, 0x4A, 0x4A);
        public static readonly Color HomeScreenTrendGraphBackgroundColor = Color.FromArgb(0xFF, 0xFF, 0xFF);

        public static readonly Color TargetBarBlue = Color.FromArgb(0x00, 0x72, 0xCE);
        public static readonly Color TargetBarYellow = Color.FromArgb(0xF5, 0xA6, 0x23);
        public static readonly Color TargetBarRed = Color.FromArgb(0xD0, 0x02, 0x1B);

        public static readonly Color TrendGraphGridLine = Color.FromArgb(0x80, 0x80, 0x80);
        public static readonly Color TrendGraphHighDot = TargetBarBlue;
        public static readonly Color TrendGraphHypoDot = TargetBarRed;
    }
}
