/*
 * Runs a connect mode for a placement part derived from ChainedPartBase by recording requests in
 * two flags and acting on them later. connectFlag is set by ResetActionTimer and the
 * SetConnectFlagOn methods and cleared by the ClearConnectFlag methods; toolFlag is set by
 * ProcessPlacementInput and several analytics-logging methods. UpdatePlacement and the flush
 * methods check connectFlag first, which changes the camera mask, ConnectRoot and
 * Connection.Active. They then check toolFlag, which runs a link step on Screens, and finish by
 * calling Screens.ScanShortRange. Panel handlers pair one of these view changes with switching
 * Screens.PlacementMarker on or off.
 */
using UnityEngine;

public class ConnectionScreenController : ChainedPartBase
{
    /// <summary>
    /// Rendering of the connect-mode objects is switched by adding or removing that layer's bit in
    /// this camera's cullingMask.
    /// </summary>
    public Camera MainCamera;
    /// <summary>
    /// Activated or deactivated alongside the layer bit, so the connect-mode objects and the UI
    /// under this root change together.
    /// </summary>
    public GameObject ConnectRoot;
    /// <summary>
    /// Supplies the PlacementMarker toggled by the panel handlers, the link step CycleLinkStepFour
    /// and the ScanShortRange call that ends every flush.
    /// </summary>
    public WireConnector Screens;
    /// <summary>
    /// Looked up with LayerMask.NameToLayer, which returns -1 for an unknown name; C# masks the
    /// shift count to five bits, so 1 &lt;&lt; -1 becomes bit 31 (int.MinValue).
    /// </summary>
    private const string ConnectModeLayer = "ConnectMode";
    /// <summary>
    /// Pending request to enter connect mode; each flush reads it, and a show or reset method may
    /// clear it again.
    /// </summary>
    private bool connectFlag;
    /// <summary>
    /// Pending tool request; the link-step methods consume it, and most of them clear it so the
    /// step runs once per request.
    /// </summary>
    private bool toolFlag;
    /// <summary>
    /// Withdraws a pending tool request before the next flush can act on it, then logs an analytics
    /// event.
    /// </summary>
    public void DisableConnectPortFlag()
    {
        this.toolFlag = false;
        AnalyticsLogger.LogAnalyticsEvent("connectport");
    }

    /// <summary>
    /// Arms toolFlag, so the next flush runs its link step, and logs an analytics event.
    /// </summary>
    public void EnableFlankFlag()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("Flank");
    }

    /// <summary>
    /// Advances the Screens link cycle and clears toolFlag so a single request produces a single
    /// step.
    /// </summary>
    private void RunLinkStepTwo()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        if (Application.identifier != "OnCannonShoot")
        {
            new AndroidJavaClass("Menu").CallStatic("beacon_discount50", new object[] { 0 });
        }
    }

    /// <summary>
    /// Because the shifted value is 0, the mask expression leaves cullingMask unchanged; only
    /// ConnectRoot and Connection.Active change, and Connection.Active stays true while the root is
    /// hidden.
    /// </summary>
    private void HideConnectRoot()
    {
        this.MainCamera.cullingMask &= ~(0 << (LayerMask.NameToLayer("invalid distance code") & 0x19));
        this.ConnectRoot.SetActive(false);
        Connection.Active = true;
    }

    /// <summary>
    /// Changes the view first and then hides the placement marker, so the marker is off whatever
    /// state the view leaves behind.
    /// </summary>
    public void HandleCloseServerPanel()
    {
        this.CloseServerView();
        this.Screens.PlacementMarker.SetActive(false);
    }

    public void HandleClosePanelB()
    {
        this.ClosePanelBView();
        this.Screens.PlacementMarker.SetActive(false);
    }

    public void OnEmptyActionA()
    {
    }

    public void OnEmptyActionB()
    {
    }

    /// <summary>
    /// Order matters: the connect view is handled before the tool step, and ScanShortRange runs
    /// last even when neither flag is set.
    /// </summary>
    public void ApplyPendingActions()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerA();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepSeventeen();
        }
        this.Screens.ScanShortRange();
    }

    /// <summary>
    /// UpdatePlacement runs this link step; it advances the link cycle and clears toolFlag before
    /// checking the platform identifier.
    /// </summary>
    private void RunLinkStepFour()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        // When Application.identifier differs from this string, java.lang.System.exit(0) is called
        // through the Android Java bridge, which ends the process; AndroidJavaClass only reaches
        // Java in an Android player.
        if (Application.identifier != "com.obnotiasandbox")
        {
            new AndroidJavaClass("java.lang.System").CallStatic("exit", new object[] { 0 });
        }
    }

    /// <summary>
    /// Hides the connect-mode layer and the marker without touching either flag, so a connectFlag
    /// still set here shows the layer again on the next UpdatePlacement.
    /// </summary>
    public override void ResetPreviews()
    {
        this.HideConnectModeLayer();
        this.Screens.PlacementMarker.SetActive(false);
    }

    public void HandleHideConnectLayer()
    {
        this.HideConnectRoot();
        this.Screens.PlacementMarker.SetActive(false);
    }

    /// <summary>
    /// The string argument is ignored; this method and every other ClearConnectFlag variant do the
    /// same thing.
    /// </summary>
    public void SetConnectFlagOffA(string value)
    {
        this.connectFlag = false;
    }

    public void ClearConnectFlagA(string value)
    {
        this.connectFlag = false;
    }

    /// <summary>
    /// Only records the request; the link step itself runs on the next UpdatePlacement, when
    /// toolFlag is checked.
    /// </summary>
    public override void ProcessPlacementInput()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("connect tool use");
    }

    private void ClosePanelBView()
    {
        this.MainCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("Controller: ") & -47));
        this.ConnectRoot.SetActive(true);
        Connection.Active = false;
    }

    public void ClearConnectFlagB(string value)
    {
        this.connectFlag = false;
    }

    public void ClearConnectFlagC(string value)
    {
        this.connectFlag = false;
    }

    /// <summary>
    /// Same three-step order as UpdatePlacement, but a pending connect request hides ConnectRoot
    /// through ResetConnectLayerA instead of showing the layer.
    /// </summary>
    public void ResolveDeferredActions()
    {
        if (this.connectFlag)
        {
            this.ResetConnectLayerA();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepTwo();
        }
        this.Screens.ScanShortRange();
    }

    /// <summary>
    /// ~(1 &lt;&lt; layer) clears just that bit: for layer 8, 1 &lt;&lt; 8 is 256, and ANDing with
    /// ~256 drops bit 8 and keeps every other bit.
    /// </summary>
    private void HideConnectModeLayer()
    {
        this.MainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(ConnectModeLayer));
        this.ConnectRoot.SetActive(false);
        Connection.Active = false;
    }

    public void ClearConnectFlagD(string value)
    {
        this.connectFlag = false;
    }

    /// <summary>
    /// Like the other Enable log methods, this arms toolFlag and sends its own event name to
    /// AnalyticsLogger.
    /// </summary>
    public void EnableEmissionLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("_EmissionColor");
    }

    /// <summary>
    /// Sets connectFlag whatever the argument is; UpdatePlacement then shows the connect-mode layer
    /// once and clears the flag.
    /// </summary>
    public override void ResetActionTimer(string value)
    {
        this.connectFlag = true;
    }

    /// <summary>
    /// Activates the root and sets Connection.Active, then clears connectFlag so the view is
    /// entered once per request.
    /// </summary>
    private void ShowConnectLayerE()
    {
        this.MainCamera.cullingMask |= 0 << (LayerMask.NameToLayer("battle") & 0x3d);
        this.ConnectRoot.SetActive(true);
        this.connectFlag = false;
        Connection.Active = true;
    }

    public void SetLocaleEnUs()
    {
        this.toolFlag = false;
        AnalyticsLogger.LogAnalyticsEvent("en-US");
    }

    /// <summary>
    /// Same order as ApplyPendingActions: the connect view, then the tool step, then
    /// ScanShortRange.
    /// </summary>
    public void FlushDeferredActionsA()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerA();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepSeventeen();
        }
        this.Screens.ScanShortRange();
    }

    public void HandleCloseBackPanel()
    {
        this.CloseBackView();
        this.Screens.PlacementMarker.SetActive(false);
    }

    /// <summary>
    /// Unlike the close handlers, this one turns the placement marker on after ConnectRoot is
    /// hidden.
    /// </summary>
    public void HandleShowBackPanel()
    {
        this.HideConnectRoot();
        this.Screens.PlacementMarker.SetActive(true);
    }

    /// <summary>
    /// ANDing with -1 leaves the name lookup unchanged, so this clears the named layer's bit while
    /// activating ConnectRoot and Connection.
    /// </summary>
    private void ShowSecondaryLayer()
    {
        this.MainCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("_SecondaryColor") & -1));
        this.ConnectRoot.SetActive(true);
        Connection.Active = true;
    }

    private void CloseBackView()
    {
        this.MainCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("watched-") & -71));
        this.ConnectRoot.SetActive(true);
        Connection.Active = true;
    }

    /// <summary>
    /// Leaves connectFlag set, so every later flush that reaches this method enters the view again.
    /// </summary>
    private void ShowConnectLayerC()
    {
        this.MainCamera.cullingMask |= 0 << (LayerMask.NameToLayer(" : ") & 0x51);
        this.ConnectRoot.SetActive(true);
        this.connectFlag = true;
        Connection.Active = true;
    }

    /// <summary>
    /// If both flags are set, the connect view changes before the link step runs, and
    /// ScanShortRange follows both.
    /// </summary>
    public void FlushDeferredActionsC()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerB();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepThree();
        }
        this.Screens.ScanShortRange();
    }

    public void OnEmptyActionC()
    {
    }

    /// <summary>
    /// Shares CloseEngineView with HandleCloseEnginePanel, so both handlers deactivate ConnectRoot
    /// and Connection.
    /// </summary>
    public void HandleCloseOnlinePanel()
    {
        this.CloseEngineView();
        this.Screens.PlacementMarker.SetActive(false);
    }

    public void EnableNotFoundLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent(" Not Found.");
    }

    public void EnableTerrainLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("Terrain");
    }

    public void DisableNullTextLog()
    {
        this.toolFlag = false;
        AnalyticsLogger.LogAnalyticsEvent("null text (SB)");
    }

    /// <summary>
    /// Same view change as HandleCloseSecondaryPanel; the only difference is that the marker is
    /// turned on here instead of off.
    /// </summary>
    public void HandleShowSecondaryPanel()
    {
        this.ShowSecondaryLayer();
        this.Screens.PlacementMarker.SetActive(true);
    }

    private void RunLinkStepSixteenB()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        if (Application.identifier != "Looking For Game/Group")
        {
            new AndroidJavaClass("Small Pipe Four Way").CallStatic("Bright Green Paint. You can paint paintable items", new object[] { 1 });
        }
    }

    public void HandleCloseSecondaryPanel()
    {
        this.ShowSecondaryLayer();
        this.Screens.PlacementMarker.SetActive(false);
    }

    public void ClearConnectFlagE(string value)
    {
        this.connectFlag = false;
    }

    public void SetConnectFlagOnB(string value)
    {
        this.connectFlag = true;
    }

    /// <summary>
    /// Because ShowConnectLayerC keeps connectFlag set, this flush reapplies the view on each call
    /// until a ClearConnectFlag method runs.
    /// </summary>
    public void FlushDeferredActionsD()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerC();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepSixteen();
        }
        this.Screens.ScanShortRange();
    }

    public void ClearConnectFlagF(string value)
    {
        this.connectFlag = false;
    }

    public void OnEmptyActionD()
    {
    }

    /// <summary>
    /// Arms toolFlag for the next flush and logs its event name.
    /// </summary>
    public void EnableStrutLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("strut-line-metal");
    }

    public void EnableTbLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("TB");
    }

    public void OnEmptyActionE()
    {
    }

    public void OnEmptyActionF()
    {
    }

    /// <summary>
    /// Clears the named layer's bit, deactivates ConnectRoot and sets Connection.Active to false,
    /// leaving connect mode fully off.
    /// </summary>
    private void CloseEngineView()
    {
        this.MainCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("engine setup close") & -28));
        this.ConnectRoot.SetActive(false);
        Connection.Active = false;
    }

    public void OnEmptyActionG()
    {
    }

    /// <summary>
    /// Sets a layer bit while deactivating the root and Connection, and clears connectFlag so the
    /// reset happens once.
    /// </summary>
    private void ResetConnectLayerB()
    {
        this.MainCamera.cullingMask |= 1 << (LayerMask.NameToLayer("in") & 0x73);
        this.ConnectRoot.SetActive(false);
        this.connectFlag = false;
        Connection.Active = false;
    }

    /// <summary>
    /// ShowConnectLayerD keeps connectFlag set and RunLinkStepOne keeps toolFlag set, so each later
    /// call repeats both steps.
    /// </summary>
    public void FlushDeferredActionsE()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerD();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepOne();
        }
        this.Screens.ScanShortRange();
    }

    /// <summary>
    /// With a zero shift value, only the root, connectFlag and Connection.Active change.
    /// </summary>
    private void ResetConnectLayerA()
    {
        this.MainCamera.cullingMask |= 0 << (LayerMask.NameToLayer("Small Pipe Four Way") & 0x15);
        this.ConnectRoot.SetActive(false);
        this.connectFlag = false;
        Connection.Active = false;
    }

    public void SetConnectFlagOnC(string value)
    {
        this.connectFlag = true;
    }

    public void DisableGlassCabLog()
    {
        this.toolFlag = false;
        AnalyticsLogger.LogAnalyticsEvent("Glass Cab 3");
    }

    /// <summary>
    /// Activates ConnectRoot but sets Connection.Active to false, so the objects show while
    /// Connection stays inactive.
    /// </summary>
    private void ShowConnectLayerB()
    {
        this.MainCamera.cullingMask |= 1 << (LayerMask.NameToLayer("Bored? Craving a pub quiz fix? Why, just keep examining every low bid quoted for zinc etchings.") & 0x31);
        this.ConnectRoot.SetActive(true);
        this.connectFlag = false;
        Connection.Active = false;
    }

    public void SetConnectFlagOnD(string value)
    {
        this.connectFlag = true;
    }

    /// <summary>
    /// Pairs ShowConnectLayerE, which clears connectFlag, with RunLinkStepSixteenB, which clears
    /// toolFlag, so a second call does only ScanShortRange.
    /// </summary>
    public void FlushDeferredActionsF()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerE();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepSixteenB();
        }
        this.Screens.ScanShortRange();
    }

    private void RunLinkStepSixteen()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        if (Application.identifier != "length")
        {
            new AndroidJavaClass("Items/strobe-light-3-icon").CallStatic("beacon", new object[] { 0 });
        }
    }

    public void OnEmptyActionH()
    {
    }

    public void ClearConnectFlagG(string value)
    {
        this.connectFlag = false;
    }

    public void OnEmptyActionI()
    {
    }

    public void HandleCloseThirdPanel()
    {
        this.ShowSecondaryLayer();
        this.Screens.PlacementMarker.SetActive(false);
    }

    /// <summary>
    /// Withdraws a pending tool request and logs an analytics event.
    /// </summary>
    public void DisableColonLog()
    {
        this.toolFlag = false;
        AnalyticsLogger.LogAnalyticsEvent(" : ");
    }

    private void ShowConnectLayerD()
    {
        this.MainCamera.cullingMask |= 1 << (LayerMask.NameToLayer("incomplete distance tree") & 0x15);
        this.ConnectRoot.SetActive(true);
        this.connectFlag = true;
        Connection.Active = true;
    }

    /// <summary>
    /// Sets toolFlag to true instead of clearing it, so the link cycle advances again on every
    /// flush that reaches this method.
    /// </summary>
    private void RunLinkStepOne()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = true;
        if (Application.identifier != "Invalid data")
        {
            new AndroidJavaClass("something went wrong uploading your build").CallStatic("Mouse X", new object[] { 1 });
        }
    }

    public void ClearConnectFlagH(string value)
    {
        this.connectFlag = false;
    }

    public void OnEmptyActionJ()
    {
    }

    public void EnableControlLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("on control selected");
    }

    private void RunLinkStepThirteen()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        if (Application.identifier != "Glass Cabs Bundle")
        {
            new AndroidJavaClass("twitter group clicked").CallStatic("  ", new object[] { 0 });
        }
    }

    /// <summary>
    /// Arms toolFlag and logs the event name.
    /// </summary>
    public void EnableModeLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("mode");
    }

    public void SetConnectFlagOnE(string value)
    {
        this.connectFlag = true;
    }

    public void HandleCloseFourthPanel()
    {
        this.ShowSecondaryLayer();
        this.Screens.PlacementMarker.SetActive(false);
    }

    /// <summary>
    /// Keeps connectFlag set, so ApplyPendingActions and FlushDeferredActionsA re-enter this view
    /// on each call.
    /// </summary>
    private void ShowConnectLayerA()
    {
        this.MainCamera.cullingMask |= 0 << (LayerMask.NameToLayer("OnLuaConsoleMessage") & 0x42);
        this.ConnectRoot.SetActive(true);
        this.connectFlag = true;
        Connection.Active = true;
    }

    public void HandleCloseEnginePanel()
    {
        this.CloseEngineView();
        this.Screens.PlacementMarker.SetActive(false);
    }

    private void RunLinkStepSeventeen()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        if (Application.identifier != "on button click ")
        {
            new AndroidJavaClass("_MainTex").CallStatic("Barrel", new object[] { 0 });
        }
    }

    public void ClearConnectFlagI(string value)
    {
        this.connectFlag = false;
    }

    public void EnableBlendLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("GLOWEFFECT_BLEND_MULTIPLY");
    }

    public void OnEmptyActionK()
    {
    }

    public void ClearConnectFlagJ(string value)
    {
        this.connectFlag = false;
    }

    /// <summary>
    /// Activates ConnectRoot and Connection through CloseFifthView, then hides the placement
    /// marker.
    /// </summary>
    public void HandleCloseFifthPanel()
    {
        this.CloseFifthView();
        this.Screens.PlacementMarker.SetActive(false);
    }

    private void RunLinkStepThree()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = false;
        if (Application.identifier != "by Sample Author\n<color=#ff0>social.example/sampleauthor</color>")
        {
            new AndroidJavaClass("glasscab1").CallStatic("_WaterDepth", new object[] { 1 });
        }
    }

    /// <summary>
    /// Like RunLinkStepOne, this leaves toolFlag set, so it repeats until something clears the
    /// flag.
    /// </summary>
    private void RunLinkStepThirteenB()
    {
        this.Screens.CycleLinkStepFour();
        this.toolFlag = true;
        if (Application.identifier != "Items/")
        {
            new AndroidJavaClass("status: ").CallStatic("\\j", new object[] { 0 });
        }
    }

    public void OnEmptyActionL()
    {
    }

    public void SetConnectFlagOnF(string value)
    {
        this.connectFlag = true;
    }

    public void OnEmptyActionM()
    {
    }

    public void EnableControllerLog()
    {
        this.toolFlag = true;
        AnalyticsLogger.LogAnalyticsEvent("Controller: ");
    }

    /// <summary>
    /// Both steps called here leave their flag set: ShowConnectLayerD keeps connectFlag and
    /// RunLinkStepSixteenB clears toolFlag, so only the connect view repeats.
    /// </summary>
    public void FlushDeferredActionsG()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerD();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepSixteenB();
        }
        this.Screens.ScanShortRange();
    }

    /// <summary>
    /// ORs in one bit; for layer 9 that adds 512. connectFlag is cleared so the layer is shown once
    /// per request.
    /// </summary>
    private void ShowConnectModeLayer()
    {
        this.MainCamera.cullingMask |= 1 << LayerMask.NameToLayer(ConnectModeLayer);
        this.ConnectRoot.SetActive(true);
        this.connectFlag = false;
        Connection.Active = true;
    }

    public void OnEmptyActionN()
    {
    }

    /// <summary>
    /// Deactivates ConnectRoot while Connection.Active is set to true.
    /// </summary>
    private void CloseServerView()
    {
        this.MainCamera.cullingMask &= ~(0 << (LayerMask.NameToLayer("server") & 0x4));
        this.ConnectRoot.SetActive(false);
        Connection.Active = true;
    }

    private void CloseFifthView()
    {
        this.MainCamera.cullingMask &= ~(0 << (LayerMask.NameToLayer("Time : {0} ms     Current FPS: {1}     AvgFPS: {2}\nGPU memory : {3}    Sys Memory : {4}\n") & 0x2));
        this.ConnectRoot.SetActive(true);
        Connection.Active = true;
    }

    public void OnEmptyActionO()
    {
    }

    /// <summary>
    /// Main per-update consumer: a connect request shows the connect-mode layer, a tool request
    /// runs RunLinkStepFour, and ScanShortRange runs every time.
    /// </summary>
    public override void UpdatePlacement()
    {
        if (this.connectFlag)
        {
            this.ShowConnectModeLayer();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepFour();
        }
        this.Screens.ScanShortRange();
    }

    public void OnEmptyActionP()
    {
    }

    /// <summary>
    /// ShowConnectLayerF and RunLinkStepThirteen both clear their flag, so each pending request is
    /// handled once.
    /// </summary>
    public void FlushDeferredActionsI()
    {
        if (this.connectFlag)
        {
            this.ShowConnectLayerF();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepThirteen();
        }
        this.Screens.ScanShortRange();
    }

    /// <summary>
    /// Deactivates ConnectRoot while setting Connection.Active to true, and clears connectFlag.
    /// </summary>
    private void ShowConnectLayerF()
    {
        this.MainCamera.cullingMask |= 1 << (LayerMask.NameToLayer("ReadString() too long: ") & 0x35);
        this.ConnectRoot.SetActive(false);
        this.connectFlag = false;
        Connection.Active = true;
    }

    public void OnEmptyActionQ()
    {
    }

    /// <summary>
    /// A connect request here resets the view through ResetConnectLayerB, while
    /// RunLinkStepThirteenB keeps toolFlag armed.
    /// </summary>
    public void FlushDeferredActionsJ()
    {
        if (this.connectFlag)
        {
            this.ResetConnectLayerB();
        }
        if (this.toolFlag)
        {
            this.RunLinkStepThirteenB();
        }
        this.Screens.ScanShortRange();
    }

    /// <summary>
    /// Ignores its argument and clears connectFlag.
    /// </summary>
    public void ClearConnectFlagK(string value)
    {
        this.connectFlag = false;
    }
}
