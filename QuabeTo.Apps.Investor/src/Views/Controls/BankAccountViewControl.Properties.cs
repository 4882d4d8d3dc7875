/*
 * Declares the bindable properties of the bank account control. Each one defaults to two-way
 * binding, so changes made on the control also flow back to its bound source.
 */
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class BankAccountViewControl : ContentView
{
	public static readonly BindableProperty InactiveCheckImageVisibleProperty =
		BindableProperty.Create(
			"InactiveCheckImageVisible",
			typeof(bool),
			typeof(BankAccountViewControl), false,
			BindingMode.TwoWay);

	public static readonly BindableProperty ActiveCheckImageVisibleProperty =
		BindableProperty.Create(
			"ActiveCheckImageVisible",
			typeof(bool),
			typeof(BankAccountViewControl), false,
			BindingMode.TwoWay);

	/// <summary>
	/// Starts as null, so no account data is present until one is set or bound.
	/// </summary>
	public static readonly BindableProperty DataItemProperty =
		BindableProperty.Create(
			"DataItem",
			typeof(BankAccountModel),
			typeof(BankAccountViewControl),
			default(BankAccountModel),
			BindingMode.TwoWay);

	public static readonly BindableProperty EditButtonVisibleProperty =
		BindableProperty.Create(
			"EditButtonVisible",
			typeof(bool),
			typeof(PaymentCardViewControl), false,
			BindingMode.TwoWay);

	/// <summary>
	/// Gray is used until a color is set or bound.
	/// </summary>
	public static readonly BindableProperty BorderColorProperty =
		BindableProperty.Create(
			"BorderColor",
			typeof(Color),
			typeof(BankAccountViewControl),
			Colors.Gray,
			BindingMode.TwoWay);
}
