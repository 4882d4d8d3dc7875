/*
 * Builds in code the header, content and footer views of the login page's popups, one nested
 * template class per part, each returning a fresh view from LoadDataTemplate. Headers come from
 * the shared CreatePopupHeader. Content and footer templates use their root field to reach the
 * owning LoginPage for styles via GetStaticResource, for click handlers, and in one case for the
 * whole content, so root must be assigned before those templates load. Fixed texts are bindings
 * made by LocalizedText from resource keys, while entries, error flags and messages bind by path
 * to properties of the binding context the views receive.
 */
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Core;

namespace QuabeTo.Apps.Investor.Views;

/// <summary>
/// The templates of the login page's popups (LoginPage.Layout.cs): forgot password, reset password, update
/// needed, and the security code of a new device. Their views bind to the page's LoginViewModel.
/// </summary>
public partial class LoginPage
{
	/// <summary>
	/// Builds the shared popup title: a centred, word-wrapped label in a grid with side margins of
	/// 10. The font size is a dynamic resource, so changing PopUpTitleFontSize in the resources
	/// restyles every header built here.
	/// </summary>
	private static Grid CreatePopupHeader(string key)
	{
		var grid = new Grid
		{
			Margin = new Thickness(10, 0, 10, 0)
		};

		var titleLabel = new Label
		{
			LineBreakMode = LineBreakMode.WordWrap,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center,
			TextColor = Colors.WhiteSmoke
		};
		// The title is bound through LocalizedText(key) rather than set once as a string, so it
		// comes from the localization source that each header names by its key.
		titleLabel.SetBinding(Label.TextProperty, LocalizedText(key));
		titleLabel.SetDynamicResource(Label.FontSizeProperty, "PopUpTitleFontSize");

		grid.Children.Add(titleLabel);
		return grid;
	}

	/// <summary>
	/// The header needs nothing from root; it is built entirely by CreatePopupHeader.
	/// </summary>
	private sealed class ForgotPasswordHeaderTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate() => CreatePopupHeader("LoginPage_00203");
	}

	private sealed class ForgotPasswordContentTemplate
	{
		internal LoginPage root;

		/// <summary>
		/// One user-name field. Its error flag binds to IsPasswordResetUserNameEmpty and its
		/// message is a fixed localized text, so the view model decides when the error shows but
		/// not what it says.
		/// </summary>
		internal object LoadDataTemplate()
		{
			var layout = new StackLayout
			{
				Margin = new Thickness(10, 10, 10, 0)
			};

			// root.GetStaticResource is called here, so root must be set before LoadDataTemplate
			// runs, or this throws a NullReferenceException.
			var userNameLayout = new SfTextInputLayout
			{
				Style = (Style)root.GetStaticResource("SfTextInputLayoutStyle")
			};
			userNameLayout.SetBinding(SfTextInputLayout.HintProperty, LocalizedText("LoginPage_00210"));
			userNameLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsPasswordResetUserNameEmpty");
			userNameLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, LocalizedText("LoginPage_00201"));
			var userNameEntry = new Entry
			{
				StyleId = "passwordResetUserName",
				Style = (Style)root.GetStaticResource("MainEntryStyle")
			};
			// Entry.Text binds two-way by default, so what the user types lands in
			// PasswordResetUserName.
			userNameEntry.SetBinding(Entry.TextProperty, "PasswordResetUserName");
			userNameLayout.Content = userNameEntry;

			layout.Children.Add(userNameLayout);
			return layout;
		}
	}

	private sealed class ForgotPasswordFooterTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate()
		{
			var grid = new Grid
			{
				BackgroundColor = Colors.White,
				Margin = new Thickness(10, 0, 10, 0)
			};

			var btn_ConfirmResetPassword = new Button
			{
				StyleId = "btn_ConfirmResetPassword",
				Style = (Style)root.GetStaticResource("MainButtonStyle")
			};
			btn_ConfirmResetPassword.SetBinding(Button.TextProperty, LocalizedText("General_00127"));
			// Clicks go to the page's btn_ConfirmResetPassword_Clicked handler, not to a
			// view-model command.
			btn_ConfirmResetPassword.Clicked += root.btn_ConfirmResetPassword_Clicked;

			grid.Children.Add(btn_ConfirmResetPassword);
			return grid;
		}
	}

	private sealed class ResetPasswordHeaderTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate() => CreatePopupHeader("LoginPage_00208");
	}

	private sealed class ResetPasswordContentTemplate
	{
		internal LoginPage root;

		/// <summary>
		/// Children are added in display order: note, security code, link to request a new code,
		/// new password, its confirmation, and the error label.
		/// </summary>
		internal object LoadDataTemplate()
		{
			var layout = new StackLayout
			{
				Margin = new Thickness(10, 10, 10, 0)
			};

			var noteLabel = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap,
				Style = (Style)root.GetStaticResource("NormalPageTexStyle")
			};
			noteLabel.SetBinding(Label.TextProperty, LocalizedText("LoginPage_00209"));
			layout.Children.Add(noteLabel);

			var securityCodeLayout = new SfTextInputLayout
			{
				Style = (Style)root.GetStaticResource("SfTextInputLayoutStyle")
			};
			securityCodeLayout.SetBinding(SfTextInputLayout.HintProperty, LocalizedText("WalletPage_01533"));
			securityCodeLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsPasswordResetSecurityCodeEmpty");
			securityCodeLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, LocalizedText("WalletPage_01535"));
			var securityCodeEntry = new Entry
			{
				StyleId = "passwordResetSecurityCode",
				Keyboard = Keyboard.Numeric,
				Style = (Style)root.GetStaticResource("MainEntryStyle")
			};
			securityCodeEntry.SetBinding(Entry.TextProperty, "PasswordResetSecurityCode");
			securityCodeLayout.Content = securityCodeEntry;
			layout.Children.Add(securityCodeLayout);

			var btn_RequestNewSecurityCode = new Button
			{
				StyleId = "btn_RequestNewSecurityCode",
				Style = (Style)root.GetStaticResource("LinkButtonStyle")
			};
			btn_RequestNewSecurityCode.SetBinding(Button.TextProperty, LocalizedText("RegisterPagesConfirmCodeCommon_00802"));
			btn_RequestNewSecurityCode.Clicked += root.btn_RequestNewSecurityCode_Clicked;
			layout.Children.Add(btn_RequestNewSecurityCode);

			// Only the new-password field gets the visibility toggle; the confirmation field below
			// has none.
			var passwordLayout = new SfTextInputLayout
			{
				EnablePasswordVisibilityToggle = true,
				Style = (Style)root.GetStaticResource("SfTextInputLayoutStyle")
			};
			passwordLayout.SetBinding(SfTextInputLayout.HintProperty, LocalizedText("RegisterPagesSecurityInfoPage_01202"));
			passwordLayout.SetBinding(SfTextInputLayout.HelperTextProperty, LocalizedText("RegisterPagesSecurityInfoPage_01203"));
			// The password fields bind through the BaseRegistrationViewModel property of the
			// binding context. Their error flags and texts therefore come from that nested view
			// model, not from fixed keys as in the other fields.
			passwordLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "BaseRegistrationViewModel.PasswordHasError");
			passwordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "BaseRegistrationViewModel.PasswordErrorText");
			var newPasswordEntry = new Entry
			{
				StyleId = "newPassword",
				IsPassword = true,
				Style = (Style)root.GetStaticResource("MainEntryStyle")
			};
			newPasswordEntry.SetBinding(Entry.TextProperty, "BaseRegistrationViewModel.Password");
			passwordLayout.Content = newPasswordEntry;
			layout.Children.Add(passwordLayout);

			var confirmPasswordLayout = new SfTextInputLayout
			{
				Style = (Style)root.GetStaticResource("SfTextInputLayoutStyle")
			};
			confirmPasswordLayout.SetBinding(SfTextInputLayout.HintProperty, LocalizedText("RegisterPagesSecurityInfoPage_01204"));
			confirmPasswordLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "BaseRegistrationViewModel.ConfirmPasswordHasError");
			confirmPasswordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "BaseRegistrationViewModel.ConfirmPasswordErrorText");
			var confirmPasswordEntry = new Entry
			{
				StyleId = "confirmPassword",
				IsPassword = true,
				Style = (Style)root.GetStaticResource("MainEntryStyle")
			};
			confirmPasswordEntry.SetBinding(Entry.TextProperty, "BaseRegistrationViewModel.ConfirmPassword");
			confirmPasswordLayout.Content = confirmPasswordEntry;
			layout.Children.Add(confirmPasswordLayout);

			var errorLabel = new Label
			{
				StyleId = "passwordResetError",
				LineBreakMode = LineBreakMode.WordWrap,
				Style = (Style)root.GetStaticResource("NormalPageTexStyle"),
				TextColor = Colors.Red
			};
			// Shows PasswordResetError in red; a null or empty value leaves the label blank.
			errorLabel.SetBinding(Label.TextProperty, "PasswordResetError");
			layout.Children.Add(errorLabel);

			return layout;
		}
	}

	private sealed class ResetPasswordFooterTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate()
		{
			var grid = new Grid
			{
				BackgroundColor = Colors.White,
				Margin = new Thickness(10, 0, 10, 0)
			};

			var btn_ConfirmUpdatePassword = new Button
			{
				StyleId = "btn_ConfirmUpdatePassword",
				Style = (Style)root.GetStaticResource("MainButtonStyle")
			};
			btn_ConfirmUpdatePassword.SetBinding(Button.TextProperty, LocalizedText("LoginPage_00207"));
			// InverseBoolConverter turns WorkingOnPasswordReset into IsEnabled, so true gives
			// false and the button stays disabled for as long as the view model reports a reset in
			// progress.
			btn_ConfirmUpdatePassword.SetBinding(VisualElement.IsEnabledProperty, new Binding("WorkingOnPasswordReset", converter: new InverseBoolConverter()));
			btn_ConfirmUpdatePassword.Clicked += root.btn_ConfirmUpdatePassword_Clicked;

			grid.Children.Add(btn_ConfirmUpdatePassword);
			return grid;
		}
	}

	private sealed class NeedToUpdateDeviceHeaderTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate() => CreatePopupHeader("General_00148");
	}

	private sealed class NeedToUpdateDeviceContentTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate()
		{
			var layout = new StackLayout
			{
				Margin = new Thickness(10, 10, 10, 10)
			};

			var messageLabel = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap,
				Style = (Style)root.GetStaticResource("NormalPageTexStyle")
			};
			messageLabel.SetBinding(Label.TextProperty, LocalizedText("LoginPage_00213"));
			layout.Children.Add(messageLabel);

			// The download link of the user's region, then every download link.
			var btn_DownloadLink = new Button
			{
				StyleId = "btn_DownloadLink",
				Style = (Style)root.GetStaticResource("textURLStyle")
			};
			// Shows the single DownloadLink; the handler on root receives this button as sender.
			btn_DownloadLink.SetBinding(Button.TextProperty, "DownloadLink");
			btn_DownloadLink.Clicked += root.btn_DownloadLink_Clicked;
			layout.Children.Add(btn_DownloadLink);

			var allDownloadLinks = new StackLayout();
			// One button is made per item of AllDownloadLinks, and the "." path binds its text to
			// the item itself. Every such button shares btn_DownloadLink2_Clicked, so the handler
			// must tell them apart by sender.
			BindableLayout.SetItemTemplate(allDownloadLinks, new DataTemplate(() =>
			{
				var btn_DownloadLink2 = new Button
				{
					StyleId = "btn_DownloadLink2",
					Style = (Style)root.GetStaticResource("textURLStyle")
				};
				btn_DownloadLink2.SetBinding(Button.TextProperty, ".");
				btn_DownloadLink2.Clicked += root.btn_DownloadLink2_Clicked;
				return btn_DownloadLink2;
			}));
			// A null or empty AllDownloadLinks produces no buttons.
			allDownloadLinks.SetBinding(BindableLayout.ItemsSourceProperty, "AllDownloadLinks");
			layout.Children.Add(allDownloadLinks);

			var btnExitApp = new Button
			{
				StyleId = "btnExitApp",
				Style = (Style)root.GetStaticResource("MainButtonStyle")
			};
			btnExitApp.SetBinding(Button.TextProperty, LocalizedText("General_00147"));
			btnExitApp.Clicked += root.BtnExitApp_Clicked;
			layout.Children.Add(btnExitApp);

			return layout;
		}
	}

	private sealed class ValidateSecurityCodeHeaderTemplate
	{
		internal LoginPage root;

		internal object LoadDataTemplate() => CreatePopupHeader("WalletPage_01533");
	}

	private sealed class ValidateSecurityCodeContentTemplate
	{
		internal LoginPage root;

		/// <summary>
		/// The content is built by the page's CreateSecurityCodeVerificationContent, so root must
		/// be set before this runs.
		/// </summary>
		internal object LoadDataTemplate() => root.CreateSecurityCodeVerificationContent();
	}
}
