/*
 * Queues title and message pairs and shows them one at a time in a single toast popup. QueueToast
 * adds to the queue of the first ToastManager to wake, and Update takes the next toast only while
 * the popup object is inactive.
 */
using System.Collections;
using UnityEngine;
public class ToastManager : MonoBehaviour
{
	private class GameToast
	{
		public string Title;
		public string Message;
	}
	private static ToastManager Local;
	public Popup mToast;
	public SpriteText mTitle;
	public SpriteText mMessage;
	private Queue mToastQueue = new Queue();
	private void Awake()
	{
		if (ToastManager.Local == null)
		{
			ToastManager.Local = this;
		}
	}
	public static void QueueToast(string title, string message)
	{
		// With no manager awake, the toast is dropped silently.
		if (ToastManager.Local == null)
		{
			return;
		}
		ToastManager.GameToast gameToast = new ToastManager.GameToast();
		gameToast.Title = title;
		gameToast.Message = message;
		ToastManager.Local.mToastQueue.Enqueue(gameToast);
	}
	private void Update()
	{
		// Only one toast is dequeued per frame, and only while the popup is hidden, so queued
		// toasts wait their turn.
		if (!this.mToast.gameObject.activeSelf && this.mToastQueue.Count > 0)
		{
			ToastManager.GameToast gameToast = (ToastManager.GameToast)this.mToastQueue.Dequeue();
			if (gameToast != null)
			{
				PopupManager.PolitePopup(this.mToast, -10);
				this.mTitle.Text = gameToast.Title;
				this.mMessage.Text = gameToast.Message;
			}
		}
	}
}
