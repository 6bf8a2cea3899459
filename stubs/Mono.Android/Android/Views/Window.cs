// Stand-in for android.view.Window, WindowManager, Display and KeyEvent: an activity's or dialog's window
// holds its content view and flags; the display is the stand-in phone's screen.
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
        Secure = 8192,
        ShowWhenLocked = 524288,
        TurnScreenOn = 2097152,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
        ActionBar = 8,
    }

    /// <summary>A window: its decor view (the root the content goes in) and its flags. It is the token views hand the keyboard.</summary>
    public class Window : Java.Lang.Object, IBinder
    {
        public Window(Android.Content.Context context)
        {
            // In Android the content view's parent carrying the content id sits inside the decor
            // view; here the decor view itself carries that id, so the content view is its direct
            // child.
            DecorView = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            DecorView.Parent = new WindowRoot(this);
        }

        sealed class WindowRoot : Java.Lang.Object, IViewParent, IBinder
        {
            public WindowRoot(Window window)
            {
                Window = window;
            }

            public Window Window { get; }

            public IViewParent Parent
            {
                get { return null; }
            }
        }

        /// <summary>The root view; the content view is its child.</summary>
        public Android.Widget.FrameLayout DecorView { get; }

        public SoftInput SoftInputMode { get; private set; }

        public WindowManagerFlags Flags { get; private set; }

        public Drawable BackgroundDrawable { get; private set; }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            BackgroundDrawable = drawable;
        }

        public void SetBackgroundDrawableResource(int resId)
        {
            BackgroundDrawable = new ResourceDrawable(resId);
        }

        /// <summary>
        /// Does nothing in this stub; Android sets the window's width and height.
        /// </summary>
        public void SetLayout(int width, int height)
        {
        }

        public View CurrentFocus
        {
            get { return DecorView.FindFocus(); }
        }

        public View FindViewById(int id)
        {
            return DecorView.FindViewById(id);
        }

        /// <summary>
        /// Does nothing in this stub; Android colors the status bar.
        /// </summary>
        public void SetStatusBarColor(Color color)
        {
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>The stand-in phone's screen, upright, with the size of the app's display metrics.</summary>
    public sealed class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            outMetrics.Density = metrics.Density;
            outMetrics.DensityDpi = metrics.DensityDpi;
            outMetrics.ScaledDensity = metrics.ScaledDensity;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
            outMetrics.Xdpi = metrics.Xdpi;
            outMetrics.Ydpi = metrics.Ydpi;
        }
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66,
        Menu = 82,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }
}
