/*
 * RecipeOk only calls Show on the yellow image.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperationRecipe : MonoBehaviour {

    public Image m_YellowImage;
    public void RecipeOk()
    {
        m_YellowImage.Show();
    }
}
