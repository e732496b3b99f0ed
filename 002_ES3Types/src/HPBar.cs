using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar in the world canvas that shows an HPContainer's HP fraction and follows its object.
/// </summary>
public class HPBar : MonoBehaviour
{
    private Slider m_slider;
    private HPContainer m_hpContainer;

    void Awake()
    {
        m_slider = GetComponent<Slider>();
    }

    public void Init(HPContainer hpContainer)
    {
        m_hpContainer = hpContainer;
        m_hpContainer.EventOnHPChanged.AddListener(OnHPChanged);
        OnHPChanged(hpContainer, hpContainer.HP, hpContainer.MaxHP);
        Update();
    }

    void Update()
    {
        if (m_hpContainer != null)
        {
            transform.position = m_hpContainer.transform.position;
        }
    }

    void OnHPChanged(HPContainer hpContainer, float hp, float maxHP)
    {
        m_slider.value = hp / maxHP;
    }

    /// <summary>
    /// Stops listening before despawning, so a pooled bar does not follow its old container.
    /// </summary>
    public void Destroy()
    {
        m_hpContainer.EventOnHPChanged.RemoveListener(OnHPChanged);
        m_hpContainer = null;
        Factory.Destroy(transform);
    }
}
