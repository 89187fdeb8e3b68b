using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DanielLochner.Assets.SimpleSideMenu;
using UnityEngine.Networking;
using System.Linq;

/// <summary>
/// Builds labels numbered 1 to numberOfItems, snaps the one nearest Center into place and saves it
/// as the age.
/// </summary>
public class ListAdapter : MonoBehaviour
{
	public GameObject singleObject = null;
	public GameObject AgeSelector;
	GameObject[] ages;
	public RectTransform Center;
	public RectTransform Panel;

	// Число элеменотов в списке
	public int numberOfItems = 99;

	// Расстояния между элементами списка
	public int offset = 80;

	float[] distance;

	bool dragging = false;

	int textDistance = 0;

	int minTextNum;

    GameObject text0;
    GameObject text1;
    GameObject newItem;

	/// <summary>
	/// вызов метода init() в самом начале работы кода
	/// </summary>
	void Start()
	{
		init ();
	}

	/// <summary>
	/// Обновление значения distance
	/// </summary>
	void Update()
	{
		for (int i = 0; i < ages.Length; i++) 
		{
			// Recomputed every frame because the panel moves; on equal distances the later index
			// wins below.
			distance [i] = Mathf.Abs (Center.transform.position.y - ages [i].transform.position.y);
		}
		float minDistance = Mathf.Min (distance);

		for (int i = 0; i < ages.Length; i++) 
		{
			if (minDistance == distance [i])
			{
				minTextNum = i; 
			}
		}

		// Если условие истино подтягиваем содержимое к центру экрана
		if (!dragging) 
		{
			// The target panel height is index times spacing, so index 4 with spacing 80 gives
			// 320.
			LerpToText (minTextNum * textDistance);
			ChangeColor ();
		}
	}

	/// <summary>
	/// Цветовая маркеровка элемента в центре экрана
	/// </summary>
	private void ChangeColor ()
	{
		for (int i = 0; i < ages.Length; i++) 
		{
			if (minTextNum == i) 
			{
				ages [minTextNum].GetComponent <Text>().color = Color.green;
			}
			else
				ages [i].GetComponent <Text>().color = Color.white;
		}

	}

	/// <summary>
	/// Движение елементов списка
	/// </summary>
	void LerpToText (int position)
	{
		// Moves a fraction of the remaining gap each frame, so the snap eases in rather than
		// jumping.
		float newY = Mathf.Lerp(Panel.anchoredPosition.y, position, Time.deltaTime * 5f);
		Vector2 newPosition = new Vector2 (Panel.anchoredPosition.x, newY);
		Panel.anchoredPosition = newPosition;
	}

	public void startDragging()
	{
		// While this is set, Update stops snapping and recolouring so it does not fight the drag.
		dragging = true;
	}

	public void StopDragging()
	{
		dragging = false;
	}

	/// <summary>
	/// создание списка элементов
	/// </summary>
	void init()
	{
		//установка параметра sizeDelta контентной панели по формуле, значение параметра будет меняться при добавлении новых элементов
		GetComponent<RectTransform>().sizeDelta = new Vector2(0, offset * numberOfItems);

		//указываем список полученных значений 
		ages = new GameObject[numberOfItems];

		//по количеству значений списка, т.е. в цикле пробегаем по всему списку и добавляем к ScrollRect элементы его списка в текстовом формате
		for (int i = 0; i < numberOfItems; i++) 
		{
			//Создание эллемента списка
			newItem = Instantiate(singleObject, new Vector2(singleObject.transform.position.x, -offset * (i + 1)), Quaternion.identity) as GameObject;

			//Явное указание что объект активен
			newItem.SetActive(true);

			//Установка родительского объекта в качестве панели, содержащей список
			newItem.transform.parent = gameObject.transform;

			//Установка масштаба объекта
			newItem.GetComponent <RectTransform>().localScale = new Vector3(1,1,1);
			// Overrides the spawn position so item i sits at -offset*i, with the first at 0.
			newItem.GetComponent <RectTransform>().localPosition = new Vector3(newItem.transform.position.x, -offset * i, 0);
			newItem.GetComponent <RectTransform>().localRotation = Quaternion.identity;

			//Передача значения в переденный список для переноса текстового элемента в скроллящийся список
			ages[i] = newItem;
			//convert from number to string
			newItem.GetComponent<Text>().text = (i + 1).ToString();
		}

		// Needs at least two items, since the spacing is read from the first pair.
		var size = ages.Length;

		distance = new float[size];

		// Минимальное значение между элементами списка
		textDistance = (int)Mathf.Abs ((ages [1].GetComponent <RectTransform>().anchoredPosition.y) - (ages [0].GetComponent<RectTransform>().anchoredPosition.y));
	}

	public void NotifyClickedOnClose()
	{
		AgeSelector.SetActive (false);
	}

	public void NotifyClickedOnShow()
	{
		AgeSelector.SetActive (true);
	}

	public void SaveAge()
	{			
		print (minTextNum);
		// Labels start at 1, so the index is shifted by one.
		Settings.Instance.Age = minTextNum+1;
		PlayerPrefs.SetInt ("UserAge", minTextNum+1);
		PlayerPrefs.Save();

		PlayFabManager.UpdateUserData (minTextNum+1);
		AgeSelector.SetActive (false);
	}
}
