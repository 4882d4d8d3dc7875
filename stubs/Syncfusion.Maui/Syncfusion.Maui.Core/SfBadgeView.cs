// Stand-in for Syncfusion.Maui.Core's SfBadgeView, BadgeSettings and SfAvatarView: the badge view
// shows its Content as a real child; the badge and the avatar are looks only (nothing is drawn).
namespace Syncfusion.Maui.Core;

public class SfBadgeView : ContentView
{
    public static readonly BindableProperty BadgeSettingsProperty =
        BindableProperty.Create(nameof(BadgeSettings), typeof(BadgeSettings), typeof(SfBadgeView), null);

    public BadgeSettings BadgeSettings
    {
        get => (BadgeSettings)GetValue(BadgeSettingsProperty);
        set => SetValue(BadgeSettingsProperty, value);
    }
}

public class BadgeSettings
{
    public Point Offset { get; set; }
    public BadgeAnimation Animation { get; set; }
    public BadgePosition Position { get; set; }
    public BadgeType Type { get; set; }
    public Brush Background { get; set; }
    public BadgeIcon Icon { get; set; }
}

public enum BadgeAnimation
{
    Scale
}

public enum BadgePosition
{
    Top
}

public enum BadgeType
{
    Success
}

public enum BadgeIcon
{
    Available
}

public class SfAvatarView : View
{
    public static readonly BindableProperty AvatarNameProperty =
        BindableProperty.Create(nameof(AvatarName), typeof(string), typeof(SfAvatarView), null);

    public string AvatarName
    {
        get => (string)GetValue(AvatarNameProperty);
        set => SetValue(AvatarNameProperty, value);
    }
}
