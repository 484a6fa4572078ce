// Stand-in for TheNextFlow's Unity plugins (TheNextFlow.UnityPlugins): the device's runtime
// permissions, answered as the host or a test sets the device (granted unless told otherwise),
// and the native alert dialog, which stays open until the host answers it.
using System.Collections.Generic;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class AndroidPermission
    {
        public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    }

    public enum PermissionAnswer { Grant, DenyOnce, DenyForever }

    public static class NativeActivity
    {
        public static event System.Action<string> OnPermissionGranted, OnPermissionDeniedOnce, OnPermissionDeniedForever;
        /// <summary>How the person answers the device's permission prompt.</summary>
        public static PermissionAnswer DeviceAnswer = PermissionAnswer.Grant;
        static List<string> granted = new List<string>();

        public static bool IsPermitted(string permission) { return granted.Contains(permission); }

        public static void RequestPremission(string permission)
        {
            Engine.Print("[device] permission " + permission + ": " + DeviceAnswer);
            if (DeviceAnswer == PermissionAnswer.Grant) granted.Add(permission);
            System.Action<string> answer = DeviceAnswer == PermissionAnswer.Grant ? OnPermissionGranted
                : DeviceAnswer == PermissionAnswer.DenyOnce ? OnPermissionDeniedOnce : OnPermissionDeniedForever;
            if (answer != null) answer(permission);
        }
    }

    public static class MobileNativePopups
    {
        /// <summary>The open dialog as shown, or null.</summary>
        public static string OpenDialog;
        static System.Action onAccept, onCancel;

        public static void OpenAlertDialog(string title, string message, string accept, string cancel, System.Action acceptAction, System.Action cancelAction)
        {
            OpenDialog = title + " - " + message + " [" + accept + " | " + cancel + "]";
            onAccept = acceptAction;
            onCancel = cancelAction;
            Engine.Print("[dialog] " + OpenDialog);
        }

        /// <summary>The person presses accept (true) or cancel (false).</summary>
        public static void Answer(bool accept)
        {
            if (OpenDialog == null) return;
            System.Action action = accept ? onAccept : onCancel;
            OpenDialog = null;
            if (action != null) action();
        }
    }
}
