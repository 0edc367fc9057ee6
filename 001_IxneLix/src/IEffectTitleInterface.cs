/*
 * A title that follows the centred item of a UICenterEffectScrollView: OnChange gets the new index.
 */
public interface IEffectTitleInterface
{
    void OnChange(int index);
}
