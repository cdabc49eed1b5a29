/*
 * Shows an enlarged image for a named animal, using sprites loaded once from the Animals resources
 * folder, and keeps that name so OpenPDF can start a PDFReader coroutine for it. A name with no
 * matching sprite falls back to the sprite named "missing", and OpenPDF then does nothing. Escape
 * or Exit deactivates the GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IndieYP;

public class AnimalZoomPanel : IHUD
{
    public static AnimalZoomPanel instance;
    Dictionary<string, Sprite> animalSprites;
    public Image img;
    string pdfName;

    void Awake()
    {
        instance = this;
        LoadSprites();
        SetActive(false);
    }

    void LoadSprites()
    {
        animalSprites = new Dictionary<string, Sprite>();
        Sprite[] sprites = Resources.LoadAll<Sprite>("Animals");
        for (int i = 0; i < sprites.Length; i++)
        {
            // Keyed by sprite name, so a later sprite with the same name overwrites the earlier
            // one.
            animalSprites [sprites [i].name] = sprites [i];
        }
    }

    public void ShowZoomPanel(string animalName)
    {
        gameObject.SetActive(true);
        if (animalSprites.ContainsKey(animalName))
        {
            img.sprite = animalSprites [animalName];
            pdfName = animalName;
        }
        else
        {
            img.sprite = animalSprites ["missing"];
            pdfName = "missing";
        }
    }

    public void OpenPDF()
    {
        if (pdfName != "missing")
        {
            Debug.Log("Open PDF " + pdfName);
            StartCoroutine(PDFReader.OpenDocLocal(pdfName));
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Exit();
        }
    }

    public void Exit()
    {
        gameObject.SetActive(false);
    }
}
