/*
 * Resolves Android ringtone URIs into Ringtone objects that carry a display title.
 * RingtoneResolver asks Android's RingtoneManager for the tone's title through the application
 * context. RingtoneProvider delegates to it both for the default tone and for name lookups,
 * converting System.Uri to the Android form first.
 */
namespace Telvimex.ObleVo.Android.Platform
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AccuChekConnect.Core;
    using AccuChekConnect.Core.DomainModel;
    using Localization.App;
    using global::Android.Content;
    using AccuChekConnect.Android.Extensions;
    using AndroidRingtoneManager = global::Android.Media.RingtoneManager;

    public class RingtoneResolver : IRingtoneResolver
    {
        private readonly ApplicationContext _appContext;

        public RingtoneResolver(ApplicationContext appContext)
        {
            _appContext = appContext;
        }

        public Ringtone FromManagerUri(global::Android.Net.Uri uri)
        {
            // The title comes from loading the ringtone and reading its title, both through the
            // application-level context.
            var name = AndroidRingtoneManager.GetRingtone(_appContext.AppContext, uri).GetTitle(_appContext.AppContext);
            // The Android URI is stored in its System.Uri form.
            return new Ringtone {Name = name, ToneUri = uri.ToSystem()};
        }
    }

    public class RingtoneProvider : IRingtoneProvider
    {
        private readonly IRingtoneResolver _resolver;

        public RingtoneProvider(IRingtoneResolver resolver)
        {
            _resolver = resolver;
        }

        public IEnumerable<Ringtone> GetRingtones()
        {
            return Enumerable.Empty<Ringtone>();
        }

        public Ringtone GetDefault()
        {
            // The default URI requested covers every ringtone type.
            return _resolver.FromManagerUri(AndroidRingtoneManager.GetDefaultUri(global::Android.Media.RingtoneType.All));
        }

        public string GetRingtoneNameByUri(System.Uri uri)
        {
            // A null URI yields the localized empty-field text without calling the resolver.
            return uri == null
                       ? AppResources.EmptyField
                       : _resolver.FromManagerUri(uri.ToAndroid()).Name;
        }
    }
}
