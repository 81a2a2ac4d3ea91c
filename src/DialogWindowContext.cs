/*
 * Holds the read-only inputs for DialogWindow.Show. The four strings are passed to
 * XLocalization.Get there, and each callback receives the window and returns whether it should
 * close.
 */
using System;
using UnityEngine;

public class DialogWindowContext : WindowContext
{
	public string Question { get; private set; }

	public string Description { get; private set; }

	public string AcceptButtonText { get; private set; }

	public string DiscardButtonText { get; private set; }

	public Func<Window, bool> OnAccept { get; private set; }

	public Func<Window, bool> OnDiscard { get; private set; }

	/// <summary>
	/// onDiscard defaults to null, and then the discard button just closes the window.
	/// </summary>
	public DialogWindowContext(string question, string description, string acceptButtonText, string discardButtonText, Func<Window, bool> onAccept, Func<Window, bool> onDiscard = null)
	{
		Question = question;
		Description = description;
		OnAccept = onAccept;
		OnDiscard = onDiscard;
		AcceptButtonText = acceptButtonText;
		DiscardButtonText = discardButtonText;
	}
}
