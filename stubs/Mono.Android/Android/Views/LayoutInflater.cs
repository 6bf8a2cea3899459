// Stand-in for android.view.LayoutInflater: reads the layout XML the app ships (the file the layout id names
// in the registered resource folders, see ResourceTable), creates the view each element names — framework
// views by short name, the app's own by class name, found in the loaded assemblies and built with
// (Context, IAttributeSet) — and gives them their ids from the app's Resource class.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();
        static readonly string[] frameworkNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };

        readonly Context context;

        public LayoutInflater(Context context)
        {
            this.context = context;
        }

        public Context Context
        {
            get { return context; }
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>
        /// Builds the layout's views. With a root, the top view gets layout parameters from it, and with
        /// attachToRoot it is added to the root, which is returned.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var framework = FrameworkLayout(resource);
            if (framework != null)
            {
                return Attach(framework, null, root, attachToRoot);
            }
            var file = ResourceTable.FindFile("layout", resource);
            if (file == null)
            {
                throw new InflateException("Layout resource 0x" + resource.ToString("x") + " (" + (ResourceTable.NameOf("layout", resource) ?? "unknown") + ") not found");
            }
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                InflateChildren(element, root);
                return root;
            }
            var view = CreateView(element, root);
            return Attach(view, element, root, attachToRoot);
        }

        View Attach(View view, XElement element, ViewGroup root, bool attachToRoot)
        {
            if (root == null)
            {
                return view;
            }
            var layoutParams = element == null ? null : root.GenerateLayoutParams(new XmlAttributeSet(element));
            if (attachToRoot)
            {
                root.AddView(view, layoutParams ?? view.LayoutParameters ?? new ViewGroup.LayoutParams(-1, -2));
                return root;
            }
            view.LayoutParameters = layoutParams ?? view.LayoutParameters;
            return view;
        }

        View CreateView(XElement element, ViewGroup parent)
        {
            var name = element.Name.LocalName;
            var attrs = new XmlAttributeSet(element);
            if (name == "include")
            {
                return Include(element, parent);
            }
            if (name == "fragment")
            {
                return CreateFragmentView(attrs, parent);
            }
            if (name == "view")
            {
                name = attrs.GetAttributeValue(null, "class");
            }
            var type = FindViewType(name);
            if (type == null)
            {
                throw new InflateException("Binary XML: Error inflating class " + name);
            }
            var view = Construct(type, attrs);
            if (view is ViewGroup group)
            {
                InflateChildren(element, group);
            }
            view.OnFinishInflate();
            return view;
        }

        View Construct(Type type, IAttributeSet attrs)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            try
            {
                var withAttrs = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
                if (withAttrs != null)
                {
                    return (View)withAttrs.Invoke(new object[] { context, attrs });
                }
                // A view with only a (Context) constructor is built here without its attributes;
                // Android needs the (Context, AttributeSet) constructor and fails without it.
                var plain = type.GetConstructor(flags, null, new[] { typeof(Context) }, null);
                if (plain != null)
                {
                    return (View)plain.Invoke(new object[] { context });
                }
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML: Error inflating class " + type.FullName, e.InnerException);
            }
            throw new InflateException("Binary XML: " + type.FullName + " has no (Context, IAttributeSet) constructor");
        }

        void InflateChildren(XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName;
                // Android makes the parent request focus for <requestFocus> and sets a keyed tag
                // on it for <tag>; here both are skipped.
                if (name == "requestFocus" || name == "tag")
                {
                    continue;
                }
                // Android throws for a <merge> below the root; here its children join the parent
                // directly.
                if (name == "merge")
                {
                    InflateChildren(child, parent);
                    continue;
                }
                var view = CreateView(child, parent);
                if (view.Parent == null)
                {
                    parent.AddView(view, parent.GenerateLayoutParams(new XmlAttributeSet(child)));
                }
            }
        }

        /// <summary>&lt;include layout="@layout/x"/&gt;: the other layout's views, with the include's id and visibility.</summary>
        View Include(XElement element, ViewGroup parent)
        {
            var attrs = new XmlAttributeSet(element);
            var layout = ResourceTable.Resolve(attrs.GetAttributeValue(null, "layout"));
            // An included layout with a <merge> root throws here, since attachToRoot is false;
            // Android adds the merge's children to the parent.
            var included = Inflate(layout, parent, false);
            var id = attrs.GetAttributeResourceValue(XmlAttributeSet.AndroidNamespace, "id", 0);
            if (id != 0)
            {
                included.Id = id;
            }
            View.ApplyVisibility(included, attrs["visibility"]);
            return included;
        }

        /// <summary>&lt;fragment android:name="…"/&gt;: the activity's fragment manager creates and attaches it.</summary>
        View CreateFragmentView(XmlAttributeSet attrs, ViewGroup parent)
        {
            var className = attrs["name"] ?? attrs.GetAttributeValue(null, "class");
            // On Android the fragment's own view takes the tag's place; here a FrameLayout made
            // from the tag's attributes is returned whether or not the context is a fragment host.
            var container = new FrameLayout(context, attrs);
            if (context is Android.App.IFragmentHost host)
            {
                host.InflateFragment(FindType(className), container, attrs["tag"]);
            }
            return container;
        }

        /// <summary>The view class a layout element names: a short framework name or a full class name.</summary>
        public static Type FindViewType(string name)
        {
            return types.GetOrAdd(name, n =>
            {
                if (n.IndexOf('.') < 0)
                {
                    var own = typeof(View).Assembly;
                    return frameworkNamespaces.Select(ns => own.GetType(ns + n)).FirstOrDefault(t => t != null)
                           ?? own.GetTypes().FirstOrDefault(t => t.Name == n && typeof(View).IsAssignableFrom(t));
                }
                return FindType(n);
            });
        }

        /// <summary>A class by full name, in any loaded assembly; Java-style lower-case packages match too.</summary>
        public static Type FindType(string fullName)
        {
            if (fullName == null)
            {
                return null;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var exact = assembly.GetType(fullName, false, true);
                if (exact != null)
                {
                    return exact;
                }
            }
            return null;
        }

        /// <summary>The framework's own item layouts (android.R.layout), built in code.</summary>
        View FrameworkLayout(int resource)
        {
            // These are bare views with only the text1 id; Android's layouts also set text
            // appearance, padding and a minimum height. Any other android layout id goes on to the
            // app's resource folders.
            switch (resource)
            {
                case Android.Resource.Layout.SimpleListItem1:
                case Android.Resource.Layout.SimpleSpinnerItem:
                case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                    return new TextView(context) { Id = Android.Resource.Id.Text1 };
                case Android.Resource.Layout.SimpleListItemSingleChoice:
                    return new CheckedTextView(context) { Id = Android.Resource.Id.Text1 };
                default:
                    return null;
            }
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message)
            : base(message)
        {
        }

        public InflateException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
