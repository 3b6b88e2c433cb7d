/*
 * Names the version setting keys, the versionInfo file name, and the newline and equals separators
 * that fit key=value lines.
 */
using UnityEngine;

public class VersionUpdaterConstants
{
    public static readonly string BUNDLE_VERSION_TAG = "bundleVersion";
    public static readonly string BUNDLE_IDENTIFIER_TAG = "bundleIdentifier";
    public static readonly string ANDROID_BUNDLE_VERSION_CODE_TAG = "androidBundleVersionCode";

    public static readonly string VERSION_INFO_FILE_NAME = "versionInfo";

    public static readonly char LINE_DELIMETER = '\n';
    public static readonly char VALUE_DELIMETER = '=';
}
