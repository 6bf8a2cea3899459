/*
 * Builds a MenuViewModel from a sequence of MenuItem tags by resolving a matching entry view model
 * from the Autofac lifetime scope for each tag. The query is deferred, so resolution happens when
 * MenuViewModel copies it into its list, still inside Create, and entries keep the order of the
 * input tags.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autofac;
    using Core.MeterComms;
    using Logging;
    using static System.FormattableString;

    public class MenuViewModelFactory : IMenuViewModelFactory
    {
        private readonly ILifetimeScope _lifetimeScope;

        public MenuViewModelFactory(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
        }

        public MenuViewModel Create(IEnumerable<MenuItem> menuItems)
        {
            return new MenuViewModel(
                menuItems
                    .Where(IsValidMenuItem)
                    .Select(CreateMenuItemViewModel));
        }

        private bool IsValidMenuItem(MenuItem menuItem)
        {
            return true;
        }

        /// <summary>
        /// Maps each supported tag to its view model type, with the container supplying their
        /// dependencies. Any value without a case throws ArgumentException, which escapes from
        /// Create so no menu is returned.
        /// </summary>
        private MenuItemViewModel CreateMenuItemViewModel(MenuItem menuItem)
        {
            switch (menuItem)
            {
                case MenuItem.Instructions:
                    // Instructions maps to the help entry, whose type name differs from the tag.
                    return _lifetimeScope.Resolve<HelpMenuItemViewModel>();
                case MenuItem.PullFromMeter:
                    return _lifetimeScope.Resolve<PullFromMeterMenuItemViewModel>();
                case MenuItem.PushToWeb:
                    return _lifetimeScope.Resolve<PushRecordsMenuItemViewModel>();
                case MenuItem.Settings:
                    return _lifetimeScope.Resolve<SettingsMenuItemViewModel>();
                case MenuItem.JumpToDate:
                    return _lifetimeScope.Resolve<LogBookJumpToDateMenuItemViewModel>();
                case MenuItem.Trend:
                    return _lifetimeScope.Resolve<TrendMenuItemViewModel>();
                case MenuItem.StructuredTests:
                    return _lifetimeScope.Resolve<StructuredTestsMenuItemViewModel>();
                case MenuItem.Diary:
                    return _lifetimeScope.Resolve<DiaryMenuItemViewModel>();
                default:
                    throw new ArgumentException("Unknown menu item - " + menuItem);
            }
        }
    }
}
