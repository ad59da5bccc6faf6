/*
 * Pages through a row of cards with left and right buttons, one card at a time. A coroutine
 * watches the index, and when it changes it places the new card one slot to the side and eases it
 * to the centre over about 0.3 seconds. The arrow buttons are hidden at either end, and their
 * hover text shows the neighbouring card's name. The feedback button opens the feedback menu and
 * is kept reset while that menu is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleMenu_DevelopmentInfo : MonoBehaviour
{
	public GameObject[] cards;
	private int index = -1;

	public menuButton leftBtn, rightBtn;
	public menuButton feedbackBtn;

	void Start()
	{
		StartCoroutine(Rtn());
		for(int i = 0; i < cards.Length; i++)
		{
			cards[i].SetActive(false);
		}
	}

	void Update()
	{
		if(feedbackBtn.ClickOff())
		{
			FeedbackMenu.active = true;
		}
		if(FeedbackMenu.active)
		{
			feedbackBtn.ResetState();
		}
	}

	IEnumerator Rtn()
	{
		int prevIndex = -1;
		index = 0;

		while(true)
		{
			yield return null;
			if(leftBtn.ClickOff())
			{
				index--;
			}
			else if(rightBtn.ClickOff())
			{
				index++;
			}

			// prevIndex starts at -1, so on the first pass card 0 slides in from (0 - -1) * 24 =
			// 24 units to the right.
			if(prevIndex != index)
			{
				//align current index GO to the middle
				Vector3 pos = new Vector3((index - prevIndex) * 24, 0, 0);

				// Counts seconds, not frames: it goes down by frame time each step.
				float movingFrames = 0.3f;

				//make sure out new one is enabled
				cards[index].transform.localPosition = pos;
				cards[index].SetActive(true);//will always be on screen for a time

				//left button
				if(index == 0)
				{
					leftBtn.gameObject.SetActive(false);
					leftBtn.ResetState();
				}
				else
				{
					leftBtn.ResetState();
					leftBtn.gameObject.SetActive(true);

					leftBtn.GetComponent<menuMouseOver>().defaultText = cards[index - 1].name;
				}

				//right button
				if(index >= cards.Length - 1) //-1 bc length-1 is the last index
				{
					rightBtn.gameObject.SetActive(false);					
					rightBtn.ResetState();
				}
				else
				{
					rightBtn.ResetState();
					rightBtn.gameObject.SetActive(true);

					rightBtn.GetComponent<menuMouseOver>().defaultText = cards[index + 1].name;
				}

				if(prevIndex >= 0)
				{
					cards[prevIndex].SetActive(false);
				}					

				while(movingFrames > 0)
				{
					yield return null;
					movingFrames -= Time.deltaTime;

					if(prevIndex >= 0)
						cards[prevIndex].transform.localPosition = Vector3.Lerp(cards[prevIndex].transform.localPosition, -pos, Time.deltaTime * 10);
					cards[index].transform.localPosition = Vector3.Lerp(cards[index].transform.localPosition, Vector3.zero, Time.deltaTime * 10);
				}
				prevIndex = index;
			}
		}
	}
}
