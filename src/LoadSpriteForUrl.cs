/*
 * Downloads an image from a URL in a coroutine and, only on success, wraps the texture in a
 * full-size Sprite pivoted at its bottom-left corner, then assigns it to the given Image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadSpriteForUrl : MonoBehaviour
{
    public void LoadSprite(string url, Image image)
    {
        StartCoroutine(StartLoad(url, image));
    }

    private IEnumerator StartLoad(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;

            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

            image.sprite = sprite;
        }
    }
}
