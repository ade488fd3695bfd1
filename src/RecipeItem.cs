/*
 * An entry in the recipe list. Clicking it sends its recipe to both detail panels, and UpdateText
 * sets the label only after the current frame has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RecipeItem : MonoBehaviour
{
  public CraftingRecipe craftingRecipe;
  [SerializeField]
  private Button _button;

  /// <summary>
  /// Found on this object on first access unless it is assigned in the inspector.
  /// </summary>
  public Button button
  {
    get
    {
      if (_button == null)
      {
        _button = GetComponent<Button>();
      }
      return _button;
    }
  }

  private Text _text;

  /// <summary>
  /// Resolves to the first Text among the children and is cached after that.
  /// </summary>
  public Text text
  {
    get
    {
      if (_text == null)
      {
        _text = GetComponentInChildren<Text>();
      }
      return _text;
    }
  }

  public void ItemClick()
  {
    RecipeDetails.Instance.Set(craftingRecipe);
    RecipeDetailsBuildings.Instance.Set(craftingRecipe);
  }

  public void UpdateText(string str)
  {
    StartCoroutine(UpdateTextAfterAFrame(str));
  }

  IEnumerator UpdateTextAfterAFrame(string str)
  {
    yield return new WaitForEndOfFrame();
    text.text = str;
  }
}
