// Stand-in for Syncfusion.Maui.Charts' SfCircularChart, ChartSeries, PieSeries and their data-label
// settings: looks only (nothing is drawn); the chart hands its BindingContext to its series so
// their bindings resolve.
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Charts;

public class SfCircularChart : View
{
    public SfCircularChart()
    {
        Series.CollectionChanged += (s, e) =>
        {
            foreach (ChartSeries series in e.NewItems ?? Array.Empty<ChartSeries>())
                SetInheritedBindingContext(series, BindingContext);
        };
    }

    public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (ChartSeries series in Series)
            SetInheritedBindingContext(series, BindingContext);
    }
}

public abstract class ChartSeries : BindableObject
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ChartSeries), null);

    public static readonly BindableProperty PaletteBrushesProperty =
        BindableProperty.Create(nameof(PaletteBrushes), typeof(IList<Brush>), typeof(ChartSeries), null);

    public object ItemsSource
    {
        get => GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public IList<Brush> PaletteBrushes
    {
        get => (IList<Brush>)GetValue(PaletteBrushesProperty);
        set => SetValue(PaletteBrushesProperty, value);
    }

    /// <summary>
    /// These four are plain properties here, while Syncfusion's series makes them bindable
    /// properties, so in this stub they take fixed values, not bindings.
    /// </summary>
    public string XBindingPath { get; set; }
    public string YBindingPath { get; set; }
    public bool ShowDataLabels { get; set; }
    public DataTemplate LabelTemplate { get; set; }
}

public class PieSeries : ChartSeries
{
    public double EndAngle { get; set; }
    public double Radius { get; set; }
    public CircularDataLabelSettings DataLabelSettings { get; set; }
}

public class CircularDataLabelSettings
{
    public ChartDataLabelPosition LabelPosition { get; set; }
    public SmartLabelAlignment SmartLabelAlignment { get; set; }
}

/// <summary>
/// This enum and SmartLabelAlignment hold one value each, while Syncfusion's have several (label
/// positions include Inside), so markup that names any other value does not parse against this
/// stub.
/// </summary>
public enum ChartDataLabelPosition
{
    Outside
}

public enum SmartLabelAlignment
{
    Shift
}
