/*
 * Event data carrying one notification preference type to event handlers.
 */
using static QuabeTo.Common.Utils.Enums;
using System;
namespace QuabeTo.Apps.Investor.Views.Controls;
public class UserNameTypeEventArgs: EventArgs {
#region Viariable Declaration
/// <summary>
/// No constructor sets this; it holds the enum default until assigned.
/// </summary>
public NotificationPreferenceType NotificationPreferenceType {
get;set;
}
#endregion
} 
