// Stand-in for android.content.pm.PackageManager: answers for the one installed app, from what the host
// read of its manifest; every permission is granted on the stand-in host.
using System;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
        Activities = 1,
        MetaData = 128,
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        /// <summary>
        /// The flags are ignored, so the result never carries activities or metadata, whatever is
        /// asked for.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Android.App.HostEnvironment.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = Android.App.HostEnvironment.VersionName,
                VersionCode = Android.App.HostEnvironment.VersionCode,
                ApplicationInfo = GetApplicationInfo(packageName, 0),
            };
        }

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Android.App.HostEnvironment.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new ApplicationInfo
            {
                PackageName = packageName,
                DataDir = Android.App.HostEnvironment.DataDirectory,
                NativeLibraryDir = Android.App.HostEnvironment.NativeLibraryDirectory,
            };
        }

        public Permission CheckPermission(string permissionName, string packageName)
        {
            return packageName == Android.App.HostEnvironment.PackageName ? Permission.Granted : Permission.Denied;
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }

        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string DataDir { get; set; }

        public string NativeLibraryDir { get; set; }
    }
}
