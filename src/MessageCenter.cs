/*
 * Spawns short-lived text messages under this object, animates them in and out with DOTween, and
 * keeps the live ones stacked downward in spawn order. Each message runs three timed stages off
 * its length, and SetOrder re-stacks the list whenever a message is added or destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MessageCenter : MonoBehaviour {

    public GameObject messageGO;
    public Color MessageColor;
    List<Transform> spawnedMessages = new List<Transform>();

    public float spaceBetween = 20;

    public void ShowFeedbackMessage(string message, float length, bool moveUp = false)
    {
        GameObject freshText = GameObject.Instantiate(messageGO);
        spawnedMessages.Add(freshText.transform);
        freshText.transform.SetParent(transform);
        freshText.GetComponent<Text>().text = message;
        RectTransform rectTrans = freshText.GetComponent<RectTransform>();
        rectTrans.position = transform.position;

        if (moveUp)
            rectTrans.DOLocalMoveY(rectTrans.localPosition.y + 5, length, false);

        // For length 4, the scale-in and colour fade take 0.5 s, the fade-out starts at 3 s and
        // lasts 1 s, and the object is destroyed at 4 s.
        FadeIn(length, freshText);
        StartCoroutine(waitandFade(length, freshText));
        StartCoroutine(waitandDie(length, freshText));

        SetOrder();
    }

    void FadeIn(float length, GameObject freshText)
    {
        float aLittle = length / 8;

        freshText.transform.localScale = new Vector3(2, 2, 2);
        freshText.transform.DOScale(new Vector3(1, 1, 1), aLittle);
        freshText.GetComponent<Text>().DOColor(MessageColor, aLittle);

    }

    IEnumerator waitandFade(float length, GameObject freshText)
    {
        float aLittle = length / 4;
        yield return new WaitForSeconds(aLittle * 3);
        freshText.GetComponent<Text>().DOColor(Color.clear, aLittle);
    }

    IEnumerator waitandDie(float length, GameObject freshText)
    {
        yield return new WaitForSeconds(length);
        spawnedMessages.Remove(freshText.transform);
        Destroy(freshText);
        SetOrder();
    }

    public void ClearAll()
    {
        // Only forgets the tracked transforms; the spawned objects still live until their own
        // waitandDie destroys them.
        spawnedMessages.Clear();
    }

    void SetOrder()
    {
        for (int i = 0; i < spawnedMessages.Count; i++)
        {
            // Index 0 sits at this object's height and each later message sits spaceBetween lower,
            // so with 20 the third is 40 below.
            spawnedMessages[i].transform.DOMoveY(transform.position.y - (spaceBetween * i), .2f, false);
        }
    }
}
