/*
 * Reusable view that re-raises its button's click as ButtonClicked, with itself as sender and
 * empty event args.
 */
using System;
using Microsoft.Maui.Controls;

namespace QuabeTo.Apps.Investor.Views.Controls
{
    public partial class AddNewButtonControl : ContentView
    {
        /// <summary>
        /// The empty default handler keeps Invoke from hitting null when nobody has subscribed.
        /// </summary>
        public event EventHandler ButtonClicked = (e,a) => { };

        public AddNewButtonControl()
        {
            InitializeComponent();
        }

        private void btnCreateNew_Clicked(object sender, EventArgs e)
        {
            ButtonClicked.Invoke(this, EventArgs.Empty);
        }
    }
}
