/*
 * Builds in code the visual cell for one inventory entry in a list: a bordered grid with a left
 * column for region, flag, country and industry, and a fixed-width right column for a thumbnail
 * and a read-only star rating. Each visual gets its value through a named binding path, so
 * LoadDataTemplate only builds the layout, and the values come from whatever binding context the
 * cell is later given. Styles and colors are looked up by key with FindResource, which returns
 * null when there is no application or no such key.
 */
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Inputs;

namespace QuabeTo.Apps.Investor.Views;

public partial class InventoryListingPage : ContentPage
{
    internal sealed partial class InventoryItemTemplate
    {
        /// <summary>
        /// Each call builds a new ViewCell and its whole view tree, so no view is shared between
        /// two cells.
        /// </summary>
        internal object LoadDataTemplate()
        {
            ViewCell viewCell = new ViewCell();

            // If the resource key is missing, FindResource returns null and the cast to Style
            // still succeeds, so the border just keeps its default look.
            Border border = new Border
            {
                Style = (Style)FindResource("BottonBorderStyle"),
                Padding = new Thickness(1.0, 1.0, 1.0, 1.0),
                Margin = new Thickness(5.0, 0.0, 5.0, 5.0)
            };

            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // There is one row with a fixed height of 110. The star column takes whatever width
            // the 120-unit right column leaves. For example, a 400-wide grid gives the left column
            // 280.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110.0) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120.0) });

            Image regionImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center
            };
            // The region image and leftGrid both sit in row 0, column 0, so they overlap. leftGrid
            // is added later, so it is drawn on top of the picture.
            Grid.SetRow(regionImage, 0);
            Grid.SetColumn(regionImage, 0);
            regionImage.SetBinding(Image.SourceProperty, new Binding("RegionImageFileName"));
            grid.Children.Add(regionImage);

            Grid leftGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5.0, 0.0, 0.0, 0.0)
            };
            Grid.SetRow(leftGrid, 0);
            Grid.SetColumn(leftGrid, 0);
            leftGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leftGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leftGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The Auto columns size to their content, so the flag image (30 high) and the country
            // label only take the width they need.
            leftGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            leftGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            leftGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Image flagImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30.0
            };
            Grid.SetRow(flagImage, 0);
            Grid.SetColumn(flagImage, 0);
            flagImage.SetBinding(Image.SourceProperty, new Binding("CountryFlagFileName"));
            leftGrid.Children.Add(flagImage);

            Label countryLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(countryLabel, 0);
            Grid.SetColumn(countryLabel, 1);
            countryLabel.SetBinding(Label.TextProperty, new Binding("CountryName"));
            countryLabel.Style = (Style)FindResource("NormalPageTexStyle");
            // FindResource returns object, so the color is cast. When the key is missing, null
            // reaches TextColor.
            countryLabel.TextColor = (Microsoft.Maui.Graphics.Color)FindResource("LogoBlue");
            leftGrid.Children.Add(countryLabel);

            Image industryImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 35.0
            };
            Grid.SetRow(industryImage, 1);
            Grid.SetColumn(industryImage, 0);
            industryImage.SetBinding(Image.SourceProperty, new Binding("IndustryTypeImageFileName"));
            leftGrid.Children.Add(industryImage);

            Label industryLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(industryLabel, 1);
            Grid.SetColumn(industryLabel, 1);
            industryLabel.SetBinding(Label.TextProperty, new Binding("IndustryTypeName"));
            industryLabel.Style = (Style)FindResource("NormalPageTexStyle");
            industryLabel.TextColor = (Microsoft.Maui.Graphics.Color)FindResource("LogoBlue");
            leftGrid.Children.Add(industryLabel);

            // leftGrid is added only after its own children are in place, so its rows are complete
            // before it joins the outer grid.
            grid.Children.Add(leftGrid);

            Image thumbnailImage = new Image
            {
                Margin = new Thickness(0.0, 5.0, 0.0, 0.0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 93.0
            };
            // The thumbnail and the rating share row 0, column 1. The 93 height plus the 5 top
            // margin take up 98 of the 110-unit row, and the rating is pinned to the bottom.
            Grid.SetRow(thumbnailImage, 0);
            Grid.SetColumn(thumbnailImage, 1);
            thumbnailImage.SetBinding(Image.SourceProperty, new Binding("ThumbnailPicturePictureImageFile"));
            grid.Children.Add(thumbnailImage);

            // IsReadOnly stops taps from changing the value, so the five stars only show the bound
            // Popularity. For example, a value of 3 fills three stars gold with black outlines and
            // leaves two with light gray outlines.
            SfRating popularity = new SfRating
            {
                ItemCount = 5,
                ItemSize = 14.0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                IsReadOnly = true,
                RatingSettings = new RatingSettings
                {
                    RatedFill = Brush.Gold,
                    RatedStroke = Brush.Black,
                    UnratedStroke = Brush.LightGray
                }
            };
            Grid.SetRow(popularity, 0);
            Grid.SetColumn(popularity, 1);
            popularity.SetBinding(SfRating.ValueProperty, new Binding("Popularity"));
            grid.Children.Add(popularity);

            // The nesting order is grid inside border, and border inside the cell's View. The cell
            // is returned only after the tree is complete.
            border.Content = grid;
            viewCell.View = border;
            return viewCell;
        }

        private static object FindResource(string key)
        {
            // Application.Current is checked before its Resources are read, so a lookup made when
            // there is no current application returns null instead of throwing.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            return null;
        }
    }
}
