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

        /// <summary>
        /// Items keep the caller's order; each one is resolved from the container at creation, not
        /// cached.
        /// </summary>
        public MenuViewModel Create(IEnumerable<MenuItem> menuItems)
        {
            return new MenuViewModel(
                menuItems
                    .Where(IsValidMenuItem)
                    .Select(CreateMenuItemViewModel));
        }

        /// <summary>
        /// Currently accepts every item, so every item must have a case below.
        /// </summary>
        private bool IsValidMenuItem(MenuItem menuItem)
        {
            return true;
        }

        /// <summary>
        /// Each item type needs a matching registration in the lifetime scope, or Resolve throws.
        /// </summary>
        private MenuItemViewModel CreateMenuItemViewModel(MenuItem menuItem)
        {
            switch (menuItem)
            {
                case MenuItem.Instructions:
                    var settingsMenuItemViewModel = _lifetimeScope.Resolve<HelpMenuItemViewModel>();
                    return settingsMenuItemViewModel;
                case MenuItem.PullFromMeter:
                    var pullFromMeterMenuItemViewModel = _lifetimeScope.Resolve<PullFromMeterMenuItemViewModel>();
                    return pullFromMeterMenuItemViewModel;
                case MenuItem.PushToWeb:
                    var receiveFromMeterMenuItemViewModel = _lifetimeScope.Resolve<PushRecordsMenuItemViewModel>();
                    return receiveFromMeterMenuItemViewModel;
                case MenuItem.Settings:
                    var appSettingsMenuItemViewModel = _lifetimeScope.Resolve<SettingsMenuItemViewModel>();
                    return appSettingsMenuItemViewModel;
                case MenuItem.JumpToDate:
                    var logBookJumpToDateMenuItemViewModel = _lifetimeScope.Resolve<LogBookJumpToDateMenuItemViewModel>();
                    return logBookJumpToDateMenuItemViewModel;
                case MenuItem.Trend:
                    var trendMenuItemViewModel = _lifetimeScope.Resolve<TrendMenuItemViewModel>();
                    return trendMenuItemViewModel;
                case MenuItem.StructuredTests:
                    var structuredTestsMenuItemViewModel = _lifetimeScope.Resolve<StructuredTestsMenuItemViewModel>();
                    return structuredTestsMenuItemViewModel;
                case MenuItem.Diary:
                    var diaryMenuItemViewModel = _lifetimeScope.Resolve<DiaryMenuItemViewModel>();
                    return diaryMenuItemViewModel;
                default:
                    // Adding a MenuItem value without a case here makes Create throw when the menu
                    // is built.
                    throw new ArgumentException("Unknown menu item - " + menuItem);
            }
        }
    }
}
