// Stand-in for Syncfusion.Maui.Maps' SfMaps, MapLayer, MapShapeLayer, MapMarker and
// MapMarkerCollection: looks only (nothing is drawn and no shape file is fetched); the map hands its
// BindingContext to its layer so the layer's bindings resolve.
using System.Collections;
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Maps;

[ContentProperty(nameof(Layer))]
public class SfMaps : View
{
    public static readonly BindableProperty LayerProperty =
        BindableProperty.Create(nameof(Layer), typeof(MapLayer), typeof(SfMaps), null,
            propertyChanged: (b, o, n) => { if (n != null) SetInheritedBindingContext((MapLayer)n, ((SfMaps)b).BindingContext); });

    public MapLayer Layer
    {
        get => (MapLayer)GetValue(LayerProperty);
        set => SetValue(LayerProperty, value);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (Layer != null)
            SetInheritedBindingContext(Layer, BindingContext);
    }
}

public abstract class MapLayer : BindableObject
{
    public static readonly BindableProperty MarkersProperty =
        BindableProperty.Create(nameof(Markers), typeof(IEnumerable<MapMarker>), typeof(MapLayer), null);

    public static readonly BindableProperty MarkerTemplateProperty =
        BindableProperty.Create(nameof(MarkerTemplate), typeof(DataTemplate), typeof(MapLayer), null);

    public static readonly BindableProperty MarkerTooltipTemplateProperty =
        BindableProperty.Create(nameof(MarkerTooltipTemplate), typeof(DataTemplate), typeof(MapLayer), null);

    public static readonly BindableProperty ShowMarkerTooltipProperty =
        BindableProperty.Create(nameof(ShowMarkerTooltip), typeof(bool), typeof(MapLayer), false);

    public IEnumerable<MapMarker> Markers
    {
        get => (IEnumerable<MapMarker>)GetValue(MarkersProperty);
        set => SetValue(MarkersProperty, value);
    }

    public DataTemplate MarkerTemplate
    {
        get => (DataTemplate)GetValue(MarkerTemplateProperty);
        set => SetValue(MarkerTemplateProperty, value);
    }

    public DataTemplate MarkerTooltipTemplate
    {
        get => (DataTemplate)GetValue(MarkerTooltipTemplateProperty);
        set => SetValue(MarkerTooltipTemplateProperty, value);
    }

    public bool ShowMarkerTooltip
    {
        get => (bool)GetValue(ShowMarkerTooltipProperty);
        set => SetValue(ShowMarkerTooltipProperty, value);
    }
}

public class MapShapeLayer : MapLayer
{
    /// <summary>
    /// A plain string here. Syncfusion's ShapesSource is a MapSource, so code that assigns
    /// MapSource.FromUri or MapSource.FromFile does not compile against this stub.
    /// </summary>
    public static readonly BindableProperty ShapesSourceProperty =
        BindableProperty.Create(nameof(ShapesSource), typeof(string), typeof(MapShapeLayer), null);

    public static readonly BindableProperty DataSourceProperty =
        BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(MapShapeLayer), null);

    public static readonly BindableProperty ShapeFillProperty =
        BindableProperty.Create(nameof(ShapeFill), typeof(Brush), typeof(MapShapeLayer), null);

    public static readonly BindableProperty ShapeStrokeProperty =
        BindableProperty.Create(nameof(ShapeStroke), typeof(Brush), typeof(MapShapeLayer), null);

    /// <summary>Where the shape file would be loaded from; kept, never fetched.</summary>
    public string ShapesSource
    {
        get => (string)GetValue(ShapesSourceProperty);
        set => SetValue(ShapesSourceProperty, value);
    }

    public IEnumerable DataSource
    {
        get => (IEnumerable)GetValue(DataSourceProperty);
        set => SetValue(DataSourceProperty, value);
    }

    public Brush ShapeFill
    {
        get => (Brush)GetValue(ShapeFillProperty);
        set => SetValue(ShapeFillProperty, value);
    }

    public Brush ShapeStroke
    {
        get => (Brush)GetValue(ShapeStrokeProperty);
        set => SetValue(ShapeStrokeProperty, value);
    }
}

public class MapMarker
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}

public class MapMarkerCollection : ObservableCollection<MapMarker>
{
}
