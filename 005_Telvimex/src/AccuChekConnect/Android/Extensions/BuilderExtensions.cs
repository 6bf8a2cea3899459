/*
 * Lets an alert dialog list be built from text-and-action pairs, so each label stays next to the
 * handler it triggers.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class BuilderExtensions
    {
        public static AlertDialog.Builder SetItems(
            this AlertDialog.Builder target, params DialogItem[] items) 
        {
            return target.SetItems(items.Select(i => i.Text).ToArray(),
                DialogClickListener.New((_, i) =>
                {
                    // Select keeps the order of items, so the clicked index i points back to the
                    // same DialogItem whose Text was shown at that position.
                    items[i].OnSelected();
                })
            );
        }
    }

    public class DialogItem
    {
        public string Text { get; set; }
        public Action OnSelected { get; set; }
    }
}
