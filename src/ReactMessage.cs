/// <summary>
/// Message names between Unity and the React Native side; each name is the text sent.
/// </summary>
public class ReactMessage
{
    /// <summary>
    /// Sent from the scene; the PC handles some of them itself (UnityMessageManager.SendMessageToRN).
    /// </summary>
    public enum SceneInnerMessage
    {
        openBrush, closeBrush, sspModel, title, enterZTR, enterQZD, GXJG, SSP, OpenSplit, exit, model,
        removeMutiChooseElements, addMutiChooseElements, ClickBlank, OpenMuscleAnimation, SearchModel,
        ArteryChinese, NerveChinese, PermissionDenied, openSearch, hideUI, showUI, reset,
        loadReadyFlag, backSubSceneComplete, muti_choose_open, muti_choose_close, OpenInputField, jrAnimChinese,
        exitSubScene, enterGXJG, enterGXBZ, setUp, cfdProject, Info, cfd, skinName, ClickAR, openAR, ARBack, xgsjOk
    }

    /// <summary>
    /// Loading notices for the React Native side.
    /// </summary>
    public enum FrameWorkMessage
    {
        unityStart, loadProgress, benchmark, unityReady, LoadAllComplete
    }

    /// <summary>
    /// Received by UnityMessageManager.onRNMessage, from React Native or from the PC panels.
    /// </summary>
    public enum SceneReactMessage
    {
        changeSubmodel, CloseSplit, OpenMuscleAnimation, jrAnim, CloseMuscleAnimation, AnimationShowJR,
        AnimationHideJR, AnimationAlphaJR, AnimationUnalphaJR, IsLoadReady, chooseQZD, chooseGXJG, chooseGXBZ,
        chooseQZD_V2, hideSel, hideOther, alphaSel, iso, alphaOther, selectSubmodel, selectCFD, backCFD, back,
        voiceReset, voicePaint, voiceAR, selectModels, modelList, hideModels, autoRot, MultiSelectionOpen,
        MultiSelectionClose, OpenArterySupport, OpenNerveSupport, IsLandSpace, LandSpacePermission, MarkName,
        UserPremission, SendUserData, removeMutiChooseElements, SetBgGray, SetBgBlack, SetBgWhite, SetLightValue,
        singleShow, UserStatusTourist, EditAnimationText
    }
}
