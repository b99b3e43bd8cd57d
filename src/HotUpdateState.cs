/*
 * Hot-update progress states: None at 0, then catalog checks, download sizing, downloading, error
 * or completion.
 */
using UnityEngine;
using UnityEngine.UI;

public enum HotUpdateState
{
    None,
    Initializing,
    ParseLocalCatalogs,
    CheckingUpdate,
    CheckUpdateComplete,
    UpdateCatalogs,
    ClearCaching,
    GetDownloadSize,
    Downloading,
    DownloadError,
    DownloadComplete,
}
