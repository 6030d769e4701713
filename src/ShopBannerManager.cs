/*
 * Downloads up to MAX_BANNER_COUNT shop banner images on Awake, with one coroutine each. Every
 * finished download fills its own slot in a fixed array and rebuilds bannerTextureList from it.
 * The list therefore keeps banner order whichever download finishes first, and failed downloads
 * are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ShopBannerManager : MonoSingleton<ShopBannerManager>
{
    public const int MAX_BANNER_COUNT = 14;
    public List<Texture2D> bannerTextureList = new List<Texture2D>();

    Texture2D[] bannerTextureArray = new Texture2D[MAX_BANNER_COUNT];

    void Awake()
    {
        for (int i = 0; i < MAX_BANNER_COUNT; i++) {
            // The index is 1-based and two digits wide, so i = 0 requests image 01 and i = 13
            // requests image 14.
            string url = string.Format("https://cdn.shopbanners.example/banner/mobile/shopbannerimage{0:D2}.png", (i + 1));
            DateTime now = ServerTimer.Now;
            // The day-of-year query changes the URL once a day (day 45 gives ?45.png), so a new
            // copy is fetched daily.
            url += string.Format("?{0}.png", now.DayOfYear);
            StartCoroutine(OnPhotoDownStart(i, url));
        }
    }

    IEnumerator OnPhotoDownStart(int _index, string _url)
    {
        // 위에서 설정한 url에서 파일을 다운로드 받아서 처리 대기 중
        WWW www = new WWW(_url);

        yield return www;

        if (string.IsNullOrEmpty(www.error)) {
            bannerTextureArray[_index] = www.texture;
            RefreshBannerList();
        }
    }

    void RefreshBannerList()
    {
        bannerTextureList.Clear();
        for (int i = 0; i < bannerTextureArray.Length; i++) {
            if (bannerTextureArray[i] != null) {
                bannerTextureList.Add(bannerTextureArray[i]);
            }
        }
    }
}
