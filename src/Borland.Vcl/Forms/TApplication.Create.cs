/*
 * Constructs the application object. It sets up the top-most and window-hook lists, an icon whose
 * changes call IconChanged, and default hint timing and flags. It then hands this object's
 * HandleException and ShowException to the Classes unit as its exception handlers. Last, it
 * creates the window handle and a separate window for PopupControlProc.
 */
namespace Borland.Vcl {
    using System;

    public partial class TApplication {
        /// <summary>Create: the lists, the icon, the defaults, the exception handlers for Classes, the
        /// application's window and the popup control window.</summary>
        public TApplication() {
            FTopMostList = new TList();
            FWindowHooks = new TList();
            FIcon = new TIcon();
            FIcon.set_OnChange(new TNotifyEvent(IconChanged));
            FHintColor = TColor.clInfoBk;
            FHintPause = 500;
            FHintShortCuts = true;
            FHintShortPause = 50;
            FHintHidePause = 2500;
            FShowMainForm = true;
            FAllowTesting = true;
            FUpdateFormatSettings = true;
            FUpdateMetricSettings = true;
            // The default title is the executable's file name without its extension, so Sylph.exe
            // gives "Sylph".
            FTitle = System.IO.Path.GetFileNameWithoutExtension(ExeName);
            Borland.Vcl.Units.Classes.ApplicationHandleException = new THandleExceptionProc(HandleException);
            Borland.Vcl.Units.Classes.ApplicationShowException = new TShowExceptionProc(ShowException);
            CreateHandle();
            FResources.FPopupControlWnd = Borland.Vcl.Units.WinUtils.AllocateHWnd(new TWndMethod(PopupControlProc));
            HookSynchronizeWakeup();
        }
    }
}
