/*
 * Lets the player share the game while handling the Android external-storage write permission.
 * OpenPermissionPopup shares straight away when the permission is held. Otherwise it shows a
 * localized dialog that either requests the permission or shares without it. Results of a request
 * come back through native permission events, subscribed in Start and removed in OnDestroy. A
 * grant or a permanent denial leads to sharing, and a one-time denial reopens the dialog.
 */
using UnityEngine;

using TheNextFlow.UnityPlugins;

public class Permission : MonoBehaviour
{
    public static Permission Instance;
    
    static System.Action tl;
    /// <summary>
    /// Keeps the first instance to wake; later copies leave Instance unchanged.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            
        }
    
    }

    void Start () {
        // Handlers subscribe on a static event until this instance is destroyed.
        NativeActivity.OnPermissionGranted += OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce += OnPermissionDenied;
        NativeActivity.OnPermissionDeniedForever += OnPermissionDeniedForever;
	}

    void OnDestroy () {
        NativeActivity.OnPermissionGranted -= OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce -= OnPermissionDenied;
        NativeActivity.OnPermissionDeniedForever -= OnPermissionDeniedForever;
    }

    public void OpenPermissionPopup()
    {
        if (!NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) 
        {
            // Each label is looked up by the member name of a Messages entry, so renaming such a
            // member changes which text is fetched.
            string shareAnyway = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share_anyway));
            string accept = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.accept));
            string accessPermission = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.access_permission));
            string needsReadWrite = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.needs_read_write));
            // The first callback requests the permission and the second shares without it.
            MobileNativePopups.OpenAlertDialog(accessPermission, needsReadWrite, accept, shareAnyway, () => {
                AskWritePermission();
            }, () =>
            {
                ShareService.instance.Share();
            });
        }
        else
        {
            ShareService.instance.Share();
        }
    }

    public void AskWritePermission()
    {        
        if (!NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            // The outcome is not returned here; it arrives later through one of the three event
            // handlers.
            NativeActivity.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
        else
        {
            ShareService.instance.Share();
        }
    }
    private void OnPermissionGranted(string permission)
    {
        ShareService.instance.Share();
    }
    private void OnPermissionDenied(string permission)
    {
        OpenPermissionPopup();
    }
    /// <summary>
    /// A permanent denial shares anyway instead of reopening the dialog, so the flow ends here.
    /// </summary>
    private void OnPermissionDeniedForever(string permission)
    {
        ShareService.instance.Share();
    }
    /// <summary>
    /// Unlike the permission paths, which call the parameterless Share, this passes a localized
    /// title and message.
    /// </summary>
    public void Share()
    {
        ShareService.instance.Share(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)));
    }
    
}
