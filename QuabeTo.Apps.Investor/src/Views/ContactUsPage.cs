/*
 * Builds a white Grid holding one button whose text is bound to a localized string and whose click
 * is forwarded to the owning page's handler. Style and colour values come from FindResource, which
 * checks the page's resources before the application's. The root field must be set before
 * LoadDataTemplate runs.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace QuabeTo.Apps.Investor.Views;

public partial class ContactUsPage
{
    private sealed partial class SendMessageTemplate
    {
        /// <summary>
        /// Both the click handler and page-level resource lookups go through this reference, so
        /// leaving it null makes LoadDataTemplate throw.
        /// </summary>
        internal ContactUsPage root;

        internal object LoadDataTemplate()
        {
            var view = new Grid
            {
                BackgroundColor = Colors.White,
                Margin = new Thickness(10.0, 0.0, 10.0, 0.0)
            };
            // Each call makes a new name scope, so every created view can register the same button
            // name without a clash.
            var nameScope = new NameScope();
            NameScope.SetNameScope(view, nameScope);

            var btn_SendMessage = new Button();
            ((INameScope)nameScope).RegisterName("btn_SendMessage", btn_SendMessage);
            if (btn_SendMessage.StyleId is null) btn_SendMessage.StyleId = "btn_SendMessage";

            btn_SendMessage.Margin = new Thickness(10.0, 0.0, 10.0, 10.0);
            btn_SendMessage.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01745]", BindingMode.OneWay));
            btn_SendMessage.Style = (Style)FindResource("textURLStyle");
            btn_SendMessage.TextColor = (Color)FindResource("LogoBlue");
            btn_SendMessage.BackgroundColor = Colors.White;
            btn_SendMessage.Clicked += root.btn_SendSupportRequestMessage_Clicked;

            view.Children.Add(btn_SendMessage);
            return view;
        }

        /// <summary>
        /// Page resources take priority over application resources, and a missing key throws
        /// instead of returning null, so the casts in LoadDataTemplate never receive null.
        /// </summary>
        private object FindResource(string key)
        {
            if (root.Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
