using UnityEngine;
using UnityEngine.Purchasing;

// The characters: the carousel of the models the game keeps unlocks for (a tap on one centres it under
// the carousel's trigger, which names it and offers to select or buy it), the store that sells them with
// its restore button, and the inspection of the machine's prize over the frozen, blurred scene.
public static partial class Scenes
{
    // The models the store sells and the cloud keeps; the other names of CharacterModel have no model.
    public static bool Kept(ModelSelectorSystem.CharacterModel model)
    {
        return IAPManager.GetModel(IAPManager.GetNonConsumible(model)) == model;
    }

    // A blank character: the bones LookTransform lists (the model is its second child) and one renderer
    // with its material.
    public static GameObject BlankModel(ModelSelectorSystem.CharacterModel model, RuntimeAnimatorController controller)
    {
        LookTransform look = Add<LookTransform>("Model " + model);
        look.model = model;
        Make("Root", look.transform);
        Transform body = Make("Body", look.transform).transform;
        look.transforms = new Transform[6];
        look.transforms[(int)LookTransform.LookTarget.Model] = body;
        look.transforms[(int)LookTransform.LookTarget.RightFoot] = Modules.Child("Right Foot", body, new Vector3(0.15f, 0f, 0f));
        look.transforms[(int)LookTransform.LookTarget.RightHand] = Modules.Child("Right Hand", body, new Vector3(0.3f, 1.2f, 0f));
        look.transforms[(int)LookTransform.LookTarget.LeftFoot] = Modules.Child("Left Foot", body, new Vector3(-0.15f, 0f, 0f));
        look.transforms[(int)LookTransform.LookTarget.LeftHand] = Modules.Child("Left Hand", body, new Vector3(-0.3f, 1.2f, 0f));
        look.transforms[(int)LookTransform.LookTarget.ItemPos] = Modules.Child("Item Position", look.transforms[(int)LookTransform.LookTarget.RightHand], Vector3.zero);
        MeshRenderer skin = body.gameObject.AddComponent<MeshRenderer>();
        skin.sharedMaterial = new Material(Shader.Find("Standard")) { name = model.ToString() };
        look.rendAndMats = new[] { new LookTransform.RenderersAndMaterials(skin) };
        look.avatar = new Avatar();
        look.anim = controller;
        return look.gameObject;
    }

    // The carousel sits in the model selection panel, its controller outside it so that it wakes with the
    // scene; the main menu's Characters button opens it and turns the camera to it.
    private static void BuildCharacters(RunnerGeneralUIController menu, CameraRotateAround rotate)
    {
        Transform ui = menu.transform.parent;
        Transform panel = menu.modelsShowGroup.GetComponentInChildren<UIPlayTween>().tweenTarget.transform;
        RunnerModelSelectionUIController carousel = Add<RunnerModelSelectionUIController>("Model Selection UI", ui);
        Transform view = Make("Carousel", panel).transform;
        view.localScale = Vector3.one * 0.01f;
        carousel.center = view;
        carousel.holder = Make("Carousel Holder", view).transform;
        carousel.exit = Modules.Child("Carousel Exit", view, new Vector3(5000f, 0f, 0f));
        carousel.trigger = Add<IdentifyTriggerTarget>("Carousel Center", view);
        carousel.trigger.Layer = 5;
        carousel.trigger.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        carousel.trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Transform left = Modules.Child("Carousel Left", view, new Vector3(-300f, 0f, 0f));
        Transform right = Modules.Child("Carousel Right", view, new Vector3(300f, 0f, 0f));
        AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        int count = System.Enum.GetValues(typeof(ModelSelectorSystem.CharacterModel)).Length - 1;
        carousel.models = new Transform[count];
        for (int i = 0, shown = 0; i < count; i++)
        {
            ModelSelectorSystem.CharacterModel model = (ModelSelectorSystem.CharacterModel)i;
            if (!Kept(model))
                continue;
            RunnerModelUnlocker unlocker = Add<RunnerModelUnlocker>("Character " + model, carousel.holder);
            unlocker.transform.localPosition = new Vector3(300f * shown++, 0f, 0f);
            unlocker.gameObject.layer = 5;
            unlocker.gameObject.AddComponent<BoxCollider>();
            unlocker.gameObject.AddComponent<UICenterOnClick>();
            unlocker.model = model;
            Modules.Serialized(unlocker, "modelName", model.ToString());
            Modules.Serialized(unlocker, "unlocked", model == ModelSelectorSystem.CharacterModel.Mayan1);
            unlocker.lockGraphic = Make("Lock", unlocker.transform);
            unlocker.leftPosition = left;
            unlocker.rightPosition = right;
            unlocker.lerpCurve = curve;
            BlankModel(model, null).transform.SetParent(unlocker.transform, false);
            carousel.models[i] = unlocker.transform;
        }
        carousel.modelNameLabel = Label("Character Name", panel);
        carousel.priceLabel = Label("Character Price", panel);
        carousel.unlockButton = Button("Unlock", panel, carousel, "OnUnlock").gameObject;
        UIButton select = Button("Select", panel, carousel, "OnSelect");
        select.onClick.Add(new EventDelegate(menu, "HideModelSelection"));
        select.onClick.Add(new EventDelegate(rotate, "OnPlay"));
        carousel.selectButton = select.gameObject;
        UIButton back = Button("Characters Back", panel, carousel, "OnBack");
        back.onClick.Add(new EventDelegate(menu, "HideModelSelection"));
        back.onClick.Add(new EventDelegate(rotate, "OnPlay"));
        UIButton open = Button("Characters", GameObject.Find("Main Menu").transform, carousel, "ShowModelSelection");
        open.onClick.Add(new EventDelegate(menu, "ShowModelSelection"));
        open.onClick.Add(new EventDelegate(rotate, "OnCharacterSelection"));
        BuildStore(panel);
        BuildInspector(ui);
    }

    // The store: IAPManager offers every model to the billing stand-in; a product button buys one model
    // straight away, and Restore Purchases asks first through the alert.
    private static void BuildStore(Transform panel)
    {
        IAPManager store = Add<IAPManager>("IAP Manager");
        IAPProduct product = Add<IAPProduct>("Store Product", panel);
        product.product = ProductType.NonConsumable;
        product.model = ModelSelectorSystem.CharacterModel.China3;
        product.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(product, "Buy"));
        Label("Store Product Label", product.transform, product.model.ToString()).text = "Shaolin Monk";
        Label("Store Product Price", product.transform).text = "$0.99";
        Button("Restore Purchases", panel, store, "RestorePurchases");
    }

    // The inspector takes a prize in front of the camera, where a drag turns it; FreezeBlur on the main
    // camera blurs the frozen scene behind it and draws the prize sharp through its overlay camera. A tap
    // on the blurred overlay puts the prize back.
    private static void BuildInspector(Transform ui)
    {
        Resources.Register("Overlay Camera", () => Add<Camera>("Overlay Camera").gameObject);
        Camera main = Built<Camera3D>().GetComponent<Camera>();
        FreezeBlur blur = main.gameObject.AddComponent<FreezeBlur>();
        blur.enableBlur = true;
        blur.optimiezedBlurShader = Shader.Find("Hidden/FastBlur");
        blur.freezedCam = main;
        blur.layer = 5;
        blur.recursive = true;
        blur.dontBlur = new GameObject[0];
        blur.hideObjects = new GameObject[0];
        blur.uiTexture = Add<UITexture>("Blur Overlay", ui);
        blur.uiTexture.gameObject.SetActive(false);
        PrizeRotationController inspector = Add<PrizeRotationController>("Prize Inspector", ui);
        inspector.prizePosition = Make("Prize Position", inspector.transform).transform;
        inspector.blur = blur;
        blur.uiTexture.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(inspector, "DisableController"));
    }

    // A prize a tap inspects: it is drawn sharp over the blur, with what it holds.
    private static void Inspectable(GameObject prize)
    {
        PrizeRotationController inspector = Built<PrizeRotationController>();
        EventDelegate inspect = new EventDelegate(inspector, "EnableController");
        inspect.parameters[0].obj = prize;
        prize.AddComponent<UIButton>().onClick.Add(inspect);
        inspector.blur.dontBlur = new[] { prize };
    }
}
