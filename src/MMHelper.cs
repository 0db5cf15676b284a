/*
 * Coroutine helpers that bring scene objects into and out of view, fade UI, text and sprites by
 * alpha or colour, check the internet connection with modal popups, and move the player behind a
 * camera fade. The name-based Appear overloads work out object types through MMTools and turn on
 * fading only while the game status is Event. Every Appear path ends in the Vector3 overload,
 * which finds or creates the object, moves it, activates it and then fades it in or shows it at
 * once. Each fade changes its value by Time.deltaTime / duration once per frame until it passes
 * its bound, so the caller must start it as a coroutine or yield it from one.
 */
using System.Collections;
using UnityEngine;

public class MMHelper : AutoSingletonManager<MMHelper>
{
    public override void InitManager() 
    {
        base.InitManager();
    }

    //FadeInObject
    public IEnumerator Appear(string objName, Vector3 iosPos, int directionIndex = 1)
    {
        // Fading is on only while the game status is Event. Otherwise the object appears at once.
        bool isFadeIn = (MMTools.GameManager.GameStatus == Welravia.GameStatus.Event) ? true : false;
        yield return StartCoroutine(Appear(MMTools.GetObjectType(objName), objName, iosPos, isFadeIn, directionIndex));
    }

    public IEnumerator Appear(string objName, string posName, int directionIndex = 1)
    {
        bool isFadeIn = (MMTools.GameManager.GameStatus == Welravia.GameStatus.Event) ? true : false;
        // Both the object and the position are typed from their names alone, so posName must be a
        // name that GetObjectType can classify.
        yield return StartCoroutine(Appear(MMTools.GetObjectType(objName), objName, MMTools.GetObjectType(posName), posName, isFadeIn, directionIndex));
    }

    public IEnumerator Appear(Welravia.ObjectType objType, string objName, Welravia.ObjectType posType, string posName, bool isFadeIn = false, int directionIndex = 1)
    {
        Debug.LogFormat("ObjType : {0}, ObjName : {1}, PosType : {2}, PosName : {3}, isFadeIn : {4}, directionIndex : {5}", objType, objName, posType, posName, isFadeIn, directionIndex);

        // Only actors found in the Dialogue System master database have their Lua "Status" field
        // checked. Objects not in the database skip the check and always go on.
        bool isActorInDB = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetActor(objName) != null ? true : false;

        if (isActorInDB)
        {
            // Status_0 blocks the whole call: the position is never resolved and the object is not
            // touched.
            if (MMTools.ConvertStringToEnum<Welravia.ObjectStatus>(PixelCrushers.DialogueSystem.DialogueLua.GetActorField(objName, "Status").AsString) == Welravia.ObjectStatus.Status_0)
            {
                Debug.LogWarning("object's status is Status_0. Can't change status in Status_0");
                yield break;
            }
        }

        // The named position is turned into an iso-space Vector3, and the Vector3 overload below
        // runs the same Status check again.
        Vector3 iosPosition = MMTools.GetIsoPosition(posType, posName);
        yield return StartCoroutine(Appear(objType, objName, iosPosition, isFadeIn, directionIndex));
    }

    public IEnumerator Appear(Welravia.ObjectType objType, string objName, Vector3 iosPos, bool isFadeIn = false, int directionIndex = 1)
    {
        Debug.LogFormat("ObjType : {0}, ObjName : {1}, iosPosition : {2}, isFadeIn : {3}, directionIndex : {4}", objType, objName, iosPos, isFadeIn, directionIndex);

        bool isActorInDB = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetActor(objName) != null ? true : false;

        if (isActorInDB)
        {
            if (MMTools.ConvertStringToEnum<Welravia.ObjectStatus>(PixelCrushers.DialogueSystem.DialogueLua.GetActorField(objName, "Status").AsString) == Welravia.ObjectStatus.Status_0)
            {
                Debug.LogWarning("object's status is Status_0. can't change status in Status_0");
                yield break;
            }
        }

        {
            // An existing object is reused and only moved, so directionIndex is applied only when
            // the object has to be created. The default of 1 is cast straight to ObjectDirection.
            var goObj = MMTools.GetObject(objType, objName);

            if (goObj == null)
            {
                goObj = MMTools.CreateObject(objType, objName, iosPos, isFadeIn, (Welravia.ObjectDirection)directionIndex);

                if (goObj == null)
                {
                    Debug.LogError("Faild CreateObject. objectName : " + objName);
                    yield break;
                }
            }
            else
            {
                // The existing object is assumed to carry an IsoObject component.
                goObj.GetComponent<IsoObject>().Position = iosPos;
            }

            // The object is reactivated so that a hidden object from an earlier call becomes
            // visible again before its renderer or view is faded.
            if (goObj.activeSelf == false)
            {
                goObj.SetActive(true);
            }

            // fade in effect or not
            if (isFadeIn)
            {
                // Characters and Items fade through their BaseObjectView. All other types fade
                // through the SpriteRenderer alpha.
                if (objType == Welravia.ObjectType.Character || objType == Welravia.ObjectType.Item)
                {
                    yield return StartCoroutine(goObj.GetComponent<Welravia.BaseObjectView>().FadeIn());
                }
                else
                {
                    yield return AutoSingletonManager<MMHelper>.Instance.FadeIn(goObj.GetComponent<SpriteRenderer>());
                }
            }
            else
            {
                if (objType == Welravia.ObjectType.Character || objType == Welravia.ObjectType.Item)
                {
                    goObj.GetComponent<Welravia.BaseObjectView>().SetVisible(true);
                }
                else
                {
                    // Even without fading, non-character objects run the sprite fade, with a 0.01
                    // s duration. At 60 fps deltaTime is about 0.0167, so the step is about 1.67
                    // and alpha goes from 0 past 1 after a single frame.
                    yield return AutoSingletonManager<MMHelper>.Instance.FadeIn(goObj.GetComponent<SpriteRenderer>(), 0.01f);
                }
            }
        }
    }

    public IEnumerator Disappear(string objName)
    {
        yield return StartCoroutine(Disappear(MMTools.GetObjectType(objName), objName));
    }

    /// <summary>
    /// Every object found is faded out through its BaseObjectView, whatever its type. Appear, by
    /// contrast, uses the SpriteRenderer for types other than Character and Item.
    /// </summary>
    public IEnumerator Disappear(Welravia.ObjectType objType, string objName)
    {
        Debug.Log("[Disappear]");
        Debug.LogFormat("ObjType : {0}, ObjName : {1}", objType, objName);
        GameObject goObj = MMTools.GetObject(objType, objName);

        if (goObj != null)
        {
            yield return StartCoroutine(goObj.GetComponent<Welravia.BaseObjectView>().FadeOut());
        }
        else
        {
            // A missing object only logs a warning, and the coroutine ends without an error.
            Debug.LogWarningFormat("disappear failed. {0} could not be found. ", objName);
        }
    }

    /// <summary>
    /// Alpha restarts at 0 on every call and rises by deltaTime / duration each frame. With the
    /// default 1.5 s at 60 fps the step is about 0.011, which takes about 90 frames to pass 1.
    /// </summary>
    public IEnumerator FadeIn(TMPro.TextMeshProUGUI tmp, float duration = 1.5f)
    {
        tmp.gameObject.SetActive(true);
        tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, 0);
        while (tmp.color.a < 1.0f)
        {
            tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, tmp.color.a + (Time.deltaTime / duration));
            yield return null;
        }
    }

    /// <summary>
    /// Unlike the other FadeIn overloads, this one has no default duration. It activates the object
    /// and enables the image only when the image is not already active and enabled.
    /// </summary>
    public IEnumerator FadeIn(UnityEngine.UI.Image img, float durationTime)
    {
        Debug.Log("FadeInImage");
        if (!img.isActiveAndEnabled)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }
        //Set the current color of the material to the starting color
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        //While the alpha is smaller than 1 (opaque) keep increasing the value of the alpha
        while (img.color.a < 1.0f)
        {
            //Set the color based on the current alpha value and Increment it based on the fadeTime
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a + (Time.deltaTime / durationTime));

            //Wait for a frame
            yield return null;
        }
    }

    /// <summary>
    /// The GameObject is forced active and the renderer enabled on every call, so a disabled sprite
    /// becomes visible as soon as the fade starts.
    /// </summary>
    public IEnumerator FadeIn(SpriteRenderer spriteRenderer, float duration = 1.5f)
    {
        spriteRenderer.gameObject.SetActive(true);
        spriteRenderer.enabled = true;
        //Set the current color of the material to the starting color
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
        //While the alpha is smaller than 1 (opaque) keep increasing the value of the alpha
        while (spriteRenderer.color.a < 1.0f)
        {
            //Set the color based on the current alpha value and Increment it based on the fadeTime
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a + (Time.deltaTime / duration));

            //Wait for a frame
            yield return null;
        }
    }

    /// <summary>
    /// This works like the text fade, but it drives the group's single alpha, which covers every
    /// child graphic together.
    /// </summary>
    public IEnumerator FadeIn(CanvasGroup canvasGroup, float duration)
    {
        canvasGroup.gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        while (canvasGroup.alpha < 1.0f)
        {
            canvasGroup.alpha += Time.deltaTime / duration;
            yield return null;
        }
    }

    /// <summary>
    /// Alpha is kept, RGB is reset to black, and all three channels rise together toward white.
    /// Only red is tested, so the loop ends when red passes 1. With a duration of 2, each frame
    /// adds deltaTime / 2 to each channel, which takes about two seconds, and any earlier tint is
    /// lost.
    /// </summary>
    public IEnumerator FadeInByColor(UnityEngine.UI.Image img, float duration)
    {
        if (!img.isActiveAndEnabled)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }

        img.color = new Color(0, 0, 0, img.color.a);

        while (img.color.r < 1.0f)
        {
            img.color = new Color(img.color.r + Time.deltaTime / duration, img.color.g + Time.deltaTime / duration, img.color.b + Time.deltaTime / duration, img.color.a);
            yield return null;
        }
    }

    /// <summary>
    /// Alpha is forced to 1 first, so a sprite that is partly faded jumps to opaque before it
    /// fades. The object stays active after alpha passes 0.
    /// </summary>
    public IEnumerator FadeOut(SpriteRenderer spriteRenderer, float duration = 1.5f)
    {
        spriteRenderer.gameObject.SetActive(true);
        spriteRenderer.enabled = true;
        //Set the current color of the material to the starting color
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
        //While the value of fade is larger than 0 (transparent) keep decreasing the value of the alpha and in turn increasing the transparency of the sprite
        while (spriteRenderer.color.a > 0.0f)
        {
            //Set the color based on the current alpha value and Decrement it based on the fadeTime
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a - (Time.deltaTime / duration));

            //Wait for a frame
            yield return null;
        }
    }

    /// <summary>
    /// As with the sprite version, alpha restarts at 1 and the image stays active and enabled at
    /// the end.
    /// </summary>
    public IEnumerator FadeOut(UnityEngine.UI.Image img, float durationTime = 1.5f)
    {
        if (!img.isActiveAndEnabled)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }
        //Set the current color of the material to the starting color
        img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);
        //While the value of fade is larger than 0 (transparent) keep decreasing the value of the alpha and in turn increasing the transparency of the sprite
        while (img.color.a > 0.0f)
        {
            //Set the color based on the current alpha value and Decrement it based on the fadeTime
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a - (Time.deltaTime / durationTime));

            //Wait for a frame
            yield return null;
        }
    }

    /// <summary>
    /// Unlike its FadeIn twin, this does not activate the GameObject, and it leaves the object
    /// active when the alpha reaches 0.
    /// </summary>
    public IEnumerator FadeOut(CanvasGroup canvasGroup, float duration = 1.5f)
    {
        canvasGroup.alpha = 1;
        while (canvasGroup.alpha > 0.0f)
        {
            canvasGroup.alpha -= Time.deltaTime / duration;
            yield return null;
        }
    }

    /// <summary>
    /// This mirrors FadeInByColor: RGB jumps to white and falls to black together while alpha is
    /// kept, and it stops when red passes 0.
    /// </summary>
    public IEnumerator FadeOutByColor(UnityEngine.UI.Image img, float duration = 1.5f)
    {
        if (!img.isActiveAndEnabled)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }

        img.color = new Color(1, 1, 1, img.color.a);

        while (img.color.r > 0.0f)
        {
            img.color = new Color(img.color.r - Time.deltaTime / duration, img.color.g - Time.deltaTime / duration, img.color.b - Time.deltaTime / duration, img.color.a);
            yield return null;
        }
    }

    public IEnumerator ValidateInternetConnect(System.Action callbackOnSuccess, System.Action callbackOnFail = null)
    {
        // A "checking connection" notification is shown before the test, so the user sees
        // something while it runs.
        uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new Welravia.ShowModalPopupCommand
        {
            ModalPopupType = Welravia.ModalPopupType.Notification,
            Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Internet),
            Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_InternetConnectionCheck)
        });
        // Waiting one frame gives the popup a frame to show before the check runs.
        yield return null;
        if (MMTools.IsInternetConnected())
        {
            // On success the checking popup is closed before callbackOnSuccess runs. Both
            // callbacks are optional and are skipped when null.
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new Welravia.CloseModalPopupCommand());

            if (callbackOnSuccess != null)
                callbackOnSuccess();
        }
        else
        {
            Debug.Log("Internet is not connected...");

            // On failure a second notification with a Close button is published, and it is left
            // open for the user. callbackOnFail runs right after it is published, without waiting
            // for the user.
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new Welravia.ShowModalPopupCommand
            {
                ModalPopupType = Welravia.ModalPopupType.Notification,
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Internet),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_InternetConnectionFailed),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
            });

            if (callbackOnFail != null)
                callbackOnFail();
        }
    }

    // reset player position
    public static IEnumerator ReturnPlayerToPos(Transform canclePos)
    {
        // This is static, so the caller has to start it on some MonoBehaviour. The whole sequence
        // takes about 2.3 s: 1 s fading to black, the move, a 0.3 s pause, and then 1 s fading to
        // gray.
        Debug.Log("ReturnPlayerToPos");
        uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new Welravia.CameraFilterCommand
        {
            Color = Color.black,
            Duration = 1
        });
        yield return new WaitForSeconds(1);
        // The player is moved only once the 1 s black filter has had time to cover the screen, so
        // the jump is hidden. canclePos must carry an IsoObject.
        MMTools.Player.IsoObject.Position = canclePos.GetComponent<IsoObject>().Position;
        yield return new WaitForSeconds(0.3f);
        // The filter then goes to gray over 1 s rather than being cleared, and the final wait lets
        // that transition finish before the coroutine returns.
        uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new Welravia.CameraFilterCommand { Color = Color.gray, Duration = 1 });
        yield return new WaitForSeconds(1);
    }
}
