// Stand-in for Syncfusion.Maui.Inputs' SfRating and RatingSettings: looks only (nothing is drawn);
// Value holds the rating.
namespace Syncfusion.Maui.Inputs;

public class SfRating : View
{
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d);

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public int ItemCount { get; set; }
    public double ItemSize { get; set; }
    public bool IsReadOnly { get; set; }
    public RatingSettings RatingSettings { get; set; }
}

public class RatingSettings
{
    public Brush RatedFill { get; set; }
    public Brush RatedStroke { get; set; }
    public Brush UnratedStroke { get; set; }
}
