using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Reminders
{
	/// <summary>
	/// The Java Reminder interface that WeeklyReminder and StructuredTestReminder implement. A
	/// handle of an unknown implementing class is wrapped by IReminderInvoker.
	/// </summary>
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/interface[@name='Reminder']"
	[Register ("com/telvimex/acconnect/application/reminders/Reminder", "", "Com.Telvimex.Acconnect.Application.Reminders.IReminderInvoker")]
	public partial interface IReminder : IJavaObject {
	}
}
