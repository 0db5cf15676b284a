using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using Welravia;

/// <summary>
/// The game's text and art: localized texts from the GDE Game_LocalizedText items in the current language,
/// sprites named by GDE Game_Sprite items, and assets from Resources. A loaded asset is kept for the life time
/// it is asked with, until the caches of that life time are cleared.
/// </summary>
public static class ResourceManager
{
    public enum CacheLifeTime
    {
        /// <summary>Not kept.</summary>
        None,
        /// <summary>Kept until cleared by the screen that asked for it, or until the next scene.</summary>
        Temp,
        /// <summary>Kept until the next scene.</summary>
        Scene,
        /// <summary>Kept while the levels follow one another; cleared on the way back to the menu.</summary>
        World,
        /// <summary>Kept for the whole game; cleared on the way back to the menu.</summary>
        Game,
    }

    private const string DefaultLanguage = "en";

    /// <summary>
    /// One cache per life time, created on first store. Keys are "type full name:path", e.g.
    /// "UnityEngine.Sprite:UI/coin", so one path loaded as two types is cached twice.
    /// </summary>
    private static readonly Dictionary<CacheLifeTime, Dictionary<string, UnityEngine.Object>> _caches =
        new Dictionary<CacheLifeTime, Dictionary<string, UnityEngine.Object>>();

    /// <summary>The text of the key in the current language (English when it has none there); the key itself when it is no text.</summary>
    public static string GetLocalizedText(string gdeKey)
    {
        Dictionary<string, object> dict;
        if (!GDEDataManager.Get(gdeKey, out dict))
        {
            Debug.LogWarning("[ResourceManager] no localized text : " + gdeKey);
            return gdeKey;
        }

        // Fallback order is current language, then English, then the key. An empty text counts as
        // missing: French with an empty fr text gives the en text.
        var data = new GDEGame_LocalizedTextData(gdeKey);
        var text = GetText(data, CurrentLanguage());
        if (string.IsNullOrEmpty(text))
        {
            text = GetText(data, DefaultLanguage);
        }
        return string.IsNullOrEmpty(text) ? gdeKey : text;
    }

    /// <summary>
    /// Uses only the common sheet and sprite names. Returns null when the key is not in the GDE
    /// data or the asset is missing.
    /// </summary>
    public static Sprite GetSpriteByGDEKey(string gdeKey, CacheLifeTime cacheLifeTime = CacheLifeTime.None)
    {
        var data = GetSpriteData(gdeKey);
        if (data == null)
        {
            return null;
        }

        return LoadSprite(data.path, data.sheetName, data.spriteName, cacheLifeTime);
    }

    /// <summary>The sprite of the key for the current language; its common sprite when it has none for it.</summary>
    public static Sprite GetLocalizedSpriteByGDEKey(string gdeKey, CacheLifeTime cacheLifeTime = CacheLifeTime.None)
    {
        var data = GetSpriteData(gdeKey);
        if (data == null)
        {
            return null;
        }

        string sheetName;
        string spriteName;
        // An unknown language code gives null names and falls back to the common sprite.
        switch (CurrentLanguage())
        {
            case "ko": sheetName = data.sheetNameKo; spriteName = data.spriteNameKo; break;
            case "ja": sheetName = data.sheetNameJa; spriteName = data.spriteNameJa; break;
            case "en": sheetName = data.sheetNameEn; spriteName = data.spriteNameEn; break;
            case "zhchs": sheetName = data.sheetNameZhChs; spriteName = data.spriteNameZhChs; break;
            case "zhcht": sheetName = data.sheetNameZhCht; spriteName = data.spriteNameZhCht; break;
            case "de": sheetName = data.sheetNameDe; spriteName = data.spriteNameDe; break;
            case "fr": sheetName = data.sheetNameFr; spriteName = data.spriteNameFr; break;
            case "es": sheetName = data.sheetNameEs; spriteName = data.spriteNameEs; break;
            case "it": sheetName = data.sheetNameIt; spriteName = data.spriteNameIt; break;
            case "ru": sheetName = data.sheetNameRu; spriteName = data.spriteNameRu; break;
            default: sheetName = null; spriteName = null; break;
        }

        // Only the sprite name decides the fallback. A language sprite with an empty sheet name
        // loads straight from path.
        if (string.IsNullOrEmpty(spriteName))
        {
            sheetName = data.sheetName;
            spriteName = data.spriteName;
        }

        return LoadSprite(data.path, sheetName, spriteName, cacheLifeTime);
    }

    /// <summary>The asset name under the Resources folder path (path ends with '/').</summary>
    public static T Load<T>(string path, string name, CacheLifeTime cacheLifeTime = CacheLifeTime.None) where T : UnityEngine.Object
    {
        // Plain concatenation: Load<Sprite>("UI/", "coin") reads "UI/coin".
        var resourcePath = path + name;
        var cacheKey = typeof(T).FullName + ":" + resourcePath;

        // Every life time's cache is searched, whatever cacheLifeTime asks. A hit returns without
        // storing the asset again. So an asset first cached as Temp stays Temp and is dropped with
        // Temp, even when later asked as Game. The null test uses Unity's comparison, so a
        // destroyed asset is loaded again.
        foreach (var cache in _caches.Values)
        {
            UnityEngine.Object cached;
            if (cache.TryGetValue(cacheKey, out cached) && cached != null)
            {
                return (T)cached;
            }
        }

        // A failed load is not cached, so each later call tries again and warns again.
        var asset = Resources.Load<T>(resourcePath);
        if (asset == null)
        {
            Debug.LogWarning("[ResourceManager] no resource : " + resourcePath);
            return null;
        }

        // None is never stored, and an asset goes into one cache only.
        if (cacheLifeTime != CacheLifeTime.None)
        {
            Dictionary<string, UnityEngine.Object> cache;
            if (!_caches.TryGetValue(cacheLifeTime, out cache))
            {
                cache = new Dictionary<string, UnityEngine.Object>();
                _caches[cacheLifeTime] = cache;
            }
            cache[cacheKey] = asset;
        }

        return asset;
    }

    /// <summary>
    /// Drops the references only; the assets are not unloaded here.
    /// </summary>
    public static void ClearResources(CacheLifeTime cacheLifeTime)
    {
        _caches.Remove(cacheLifeTime);
    }

    /// <summary>Clears what the scene change ends: every scene ends the temporary and scene assets, leaving the
    /// levels ends the world, and going back to the menu ends the game.</summary>
    public static void ClearResources(SceneTransitionType sceneTransitionType)
    {
        // Every transition clears Temp and Scene; only GameToMenu also clears World and Game.
        ClearResources(CacheLifeTime.Temp);
        ClearResources(CacheLifeTime.Scene);

        if (sceneTransitionType == SceneTransitionType.GameToMenu)
        {
            ClearResources(CacheLifeTime.World);
            ClearResources(CacheLifeTime.Game);
        }
    }

    private static string CurrentLanguage()
    {
        // An empty or null Localization.Language reads as English.
        var language = Localization.Language;
        return string.IsNullOrEmpty(language) ? DefaultLanguage : language;
    }

    /// <summary>
    /// These codes must match those in GetLocalizedSpriteByGDEKey. An unknown code gives null,
    /// which callers treat as missing text.
    /// </summary>
    private static string GetText(GDEGame_LocalizedTextData data, string language)
    {
        switch (language)
        {
            case "ko": return data.ko;
            case "en": return data.en;
            case "ru": return data.ru;
            case "de": return data.de;
            case "fr": return data.fr;
            case "es": return data.es;
            case "it": return data.it;
            case "ja": return data.ja;
            case "zhchs": return data.zhchs;
            case "zhcht": return data.zhcht;
            default: return null;
        }
    }

    private static GDEGame_SpriteData GetSpriteData(string gdeKey)
    {
        Dictionary<string, object> dict;
        if (!GDEDataManager.Get(gdeKey, out dict))
        {
            Debug.LogWarning("[ResourceManager] no sprite : " + gdeKey);
            return null;
        }

        // Built only after the key is confirmed present in the GDE data.
        return new GDEGame_SpriteData(gdeKey);
    }

    /// <summary>The sprite spriteName of the sprite sheet sheetName under the Resources folder path.</summary>
    private static Sprite LoadSprite(string path, string sheetName, string spriteName, CacheLifeTime cacheLifeTime)
    {
        // Path "Sprites/", sheet "Items" and sprite "coin" give "Sprites/Items/coin"; with no
        // sheet they give "Sprites/coin".
        var folder = string.IsNullOrEmpty(sheetName) ? path : path + sheetName + "/";
        return Load<Sprite>(folder, spriteName, cacheLifeTime);
    }
}
