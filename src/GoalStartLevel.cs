/*
 * Fills one goal slot on the level-start screen with a mission's required count and an icon from
 * the "BaseGemObject" atlas. The injected sprite collection is filled in Awake, so init must run
 * after Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Adic;


public class GoalStartLevel : MonoBehaviour 
{
	[SerializeField]
	private Text count;
	[SerializeField]
	private Image goalImage;



	[Inject]
	private SpriteCollection spriteCollection;

	void Awake()
	{
		MonoInjectionExtension.Inject(this);
	}

	public void init(MissionLevel goal)
	{
		if(goal != null)
		{
			count.text = goal.Count.ToString();
			// Icon key choice: a drop goal joins type and color (type "DropElement" with color
			// "Red" gives "DropElementRed"). Any other goal uses its color when it is set,
			// otherwise its type.
			if(goal.Type == "DropElement")
			{
				goalImage.sprite = spriteCollection.getAtlas("BaseGemObject").getTexture(goal.Type + goal.Color);
			}
			else if(string.IsNullOrEmpty(goal.Color))
			{
				goalImage.sprite = spriteCollection.getAtlas("BaseGemObject").getTexture(goal.Type);
			}
			else
			{
				goalImage.sprite = spriteCollection.getAtlas("BaseGemObject").getTexture(goal.Color);
			}
			goalImage.preserveAspect = true;
		}
	}
}
