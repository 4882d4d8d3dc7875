// Stand-in for CommunityToolkit.Maui's Popup (CommunityToolkit.Maui.Views) and ShowPopupAsync
// (CommunityToolkit.Maui.Extensions): nothing is drawn. ShowPopupAsync gives the popup the page's
// BindingContext, lists it in Popup.OpenPopups, where a test finds it and its Content, and returns a
// task that completes with the result passed to Close(result).
using CommunityToolkit.Maui.Views;

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView
    {
        static readonly List<Popup> openPopups = new List<Popup>();
        TaskCompletionSource<object> result;

        /// <summary>The popups shown and not yet closed, oldest first.</summary>
        public static IReadOnlyList<Popup> OpenPopups => openPopups;

        public void Close(object result = null)
        {
            if (!openPopups.Remove(this))
                return;
            this.result.TrySetResult(result);
        }

        internal Task<object> Open(Page page)
        {
            Parent = page;
            SetInheritedBindingContext(this, page.BindingContext);
            result = new TaskCompletionSource<object>();
            openPopups.Add(this);
            return result.Task;
        }
    }
}

namespace CommunityToolkit.Maui.Extensions
{
    public static class PopupExtensions
    {
        public static Task<object> ShowPopupAsync(this Page page, Popup popup) => popup.Open(page);
    }
}
