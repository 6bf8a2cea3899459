// Stand-in for androidx.fragment.app.FragmentManager and FragmentTransaction: an activity's fragments. A
// transaction's operations (add, replace, remove, show, hide) run on commit, in order; each fragment is
// brought to its activity's lifecycle state, its view put in (or taken from) its container; a transaction
// added to the back stack is undone by PopBackStack (and by Back).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Fragment> fragments = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        /// <summary>The state the fragments follow: the activity's.</summary>
        internal Fragment.State HostState { get; private set; }

        public IList<Fragment> Fragments
        {
            get { return fragments.ToList(); }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentById(int id)
        {
            return fragments.LastOrDefault(f => f.ContainerId == id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return fragments.LastOrDefault(f => f.Tag == tag);
        }

        public int BackStackEntryCount
        {
            get { return backStack.Count; }
        }

        /// <summary>
        /// Always false, because Commit runs its operations at once and nothing is left pending; in
        /// AndroidX, commits are queued, and this call runs them.
        /// </summary>
        public bool ExecutePendingTransactions()
        {
            return false;
        }

        /// <summary>Undoes the newest transaction added to the back stack.</summary>
        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0)
            {
                return false;
            }
            var last = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            last.Undo();
            return true;
        }

        public void PopBackStack()
        {
            // Pops at once, whereas AndroidX's PopBackStack only schedules the pop.
            PopBackStackImmediate();
        }

        internal void AddToBackStack(FragmentTransaction transaction)
        {
            backStack.Add(transaction);
        }

        internal void Add(Fragment fragment, int containerId, string tag)
        {
            if (fragments.Contains(fragment))
            {
                throw new InvalidOperationException("Fragment already added: " + fragment);
            }
            fragment.ContainerId = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.FragmentManager = this;
            fragment.Activity = activity;
            fragments.Add(fragment);
            fragment.OnAttach(activity);
            MoveTo(fragment, HostState);
        }

        internal void Remove(Fragment fragment)
        {
            if (!fragments.Remove(fragment))
            {
                return;
            }
            // A removed fragment always goes down to Initialized and gets OnDestroy and OnDetach,
            // even when its transaction sits on the back stack. AndroidX keeps such a fragment
            // created and destroys only its view, so popping here runs OnAttach and OnCreate
            // again.
            MoveTo(fragment, Fragment.State.Initialized);
            fragment.OnDetach();
            fragment.Activity = null;
            fragment.FragmentManager = null;
        }

        internal void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden)
            {
                return;
            }
            fragment.IsHidden = hidden;
            if (fragment.View != null)
            {
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            fragment.OnHiddenChanged(hidden);
        }

        /// <summary>Host hook of FragmentActivity: the activity reached a state; every fragment follows.</summary>
        internal void DispatchState(Fragment.State state)
        {
            HostState = state;
            foreach (var fragment in fragments.ToList())
            {
                MoveTo(fragment, state);
            }
        }

        /// <summary>Container views of fragments added before the content view existed are looked up again.</summary>
        void MoveTo(Fragment fragment, Fragment.State target)
        {
            while (fragment.LifecycleState < target)
            {
                switch (fragment.LifecycleState)
                {
                    case Fragment.State.Initialized:
                        fragment.OnCreate(null);
                        fragment.LifecycleState = Fragment.State.Created;
                        break;
                    case Fragment.State.Created:
                        CreateView(fragment);
                        fragment.LifecycleState = Fragment.State.ViewCreated;
                        break;
                    case Fragment.State.ViewCreated:
                        fragment.OnStart();
                        fragment.LifecycleState = Fragment.State.Started;
                        break;
                    case Fragment.State.Started:
                        fragment.OnResume();
                        fragment.LifecycleState = Fragment.State.Resumed;
                        break;
                }
            }
            while (fragment.LifecycleState > target)
            {
                switch (fragment.LifecycleState)
                {
                    case Fragment.State.Resumed:
                        fragment.OnPause();
                        fragment.LifecycleState = Fragment.State.Started;
                        break;
                    case Fragment.State.Started:
                        fragment.OnStop();
                        fragment.LifecycleState = Fragment.State.ViewCreated;
                        break;
                    case Fragment.State.ViewCreated:
                        fragment.OnDestroyView();
                        if (fragment.View != null)
                        {
                            (fragment.View.Parent as ViewGroup)?.RemoveView(fragment.View);
                        }
                        fragment.View = null;
                        fragment.LifecycleState = Fragment.State.Created;
                        break;
                    case Fragment.State.Created:
                        fragment.OnDestroy();
                        fragment.LifecycleState = Fragment.State.Initialized;
                        break;
                }
            }
        }

        void CreateView(Fragment fragment)
        {
            var container = fragment.Container ?? (fragment.ContainerId == 0 ? null : activity.FindViewById(fragment.ContainerId) as ViewGroup);
            if (fragment.ContainerId != 0 && container == null)
            {
                // AndroidX throws IllegalArgumentException for a missing container.
                throw new InvalidOperationException("No view found for id 0x" + fragment.ContainerId.ToString("x") + " for fragment " + fragment);
            }
            var view = fragment.OnCreateView(new LayoutInflater(activity), container, null);
            fragment.View = view;
            if (view != null)
            {
                if (container != null && view.Parent == null)
                {
                    container.AddView(view);
                }
                if (fragment.IsHidden)
                {
                    view.Visibility = ViewStates.Gone;
                }
                fragment.OnViewCreated(view, null);
            }
            fragment.OnActivityCreated(null);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> operations = new List<Action>();
        readonly List<Action> undo = new List<Action>();
        bool addToBackStack;
        bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(fragment, containerViewId, tag));
            undo.Add(() => manager.Remove(fragment));
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            return Add(0, fragment, tag);
        }

        /// <summary>Removes the fragments in the container, then adds this one.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            List<Fragment> replaced = null;
            operations.Add(() =>
            {
                replaced = manager.Fragments.Where(f => f.ContainerId == containerViewId).ToList();
                replaced.ForEach(manager.Remove);
                manager.Add(fragment, containerViewId, tag);
            });
            undo.Add(() =>
            {
                manager.Remove(fragment);
                replaced?.ForEach(f => manager.Add(f, containerViewId, f.Tag));
            });
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            int containerId = fragment.ContainerId;
            operations.Add(() => manager.Remove(fragment));
            undo.Add(() => manager.Add(fragment, containerId, fragment.Tag));
            return this;
        }

        public FragmentTransaction Show(Fragment fragment)
        {
            operations.Add(() => manager.SetHidden(fragment, false));
            undo.Add(() => manager.SetHidden(fragment, true));
            return this;
        }

        public FragmentTransaction Hide(Fragment fragment)
        {
            operations.Add(() => manager.SetHidden(fragment, true));
            undo.Add(() => manager.SetHidden(fragment, false));
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            return this;
        }

        /// <summary>Runs the operations now, in order.</summary>
        public int Commit()
        {
            if (committed)
            {
                throw new InvalidOperationException("commit already called");
            }
            committed = true;
            // Operations run inside Commit itself rather than later on the main thread as in
            // AndroidX, and the result is always 0 instead of a back stack id or a negative
            // number.
            foreach (var operation in operations)
            {
                operation();
            }
            if (addToBackStack)
            {
                manager.AddToBackStack(this);
            }
            return 0;
        }

        public int CommitAllowingStateLoss()
        {
            return Commit();
        }

        public void CommitNow()
        {
            // Allowed even after AddToBackStack, where AndroidX throws.
            Commit();
        }

        internal void Undo()
        {
            for (int i = undo.Count - 1; i >= 0; i--)
            {
                undo[i]();
            }
        }
    }
}
