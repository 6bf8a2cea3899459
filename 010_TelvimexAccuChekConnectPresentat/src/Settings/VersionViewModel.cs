/*
 * Backs the version/about screen. It exposes the application version and GTIN from
 * IApplicationMetadata, along with a menu built once in the constructor from three items.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class VersionViewModel : ScreenViewModel
    {        
        private readonly IApplicationMetadata _appMetadata;        
        private readonly MenuViewModel _menu;
        public MenuViewModel Menu { get { return _menu; } }

        /// <summary>
        /// Both values are read from the metadata on every access rather than copied at
        /// construction.
        /// </summary>
        public string Version { get { return _appMetadata.ApplicationVersion; } }
        public string GTIN { get { return _appMetadata.GTIN; } }

        public VersionViewModel(IMenuViewModelFactory menuViewModelFactory, IApplicationMetadata appMetadata)
        {
            _appMetadata = appMetadata;
            _menu = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
        }
    }
}
