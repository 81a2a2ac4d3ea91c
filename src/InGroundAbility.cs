// Starts the owner's burrow; surfacing goes through the controller and restarts the cooldown.
public class InGroundAbility : Ability
{
    protected override void Use()
    {
        var controller = GetComponentInParent<BZCharacterController>();
        if (!controller.IsInGround)
        {
            controller.SwitchInGround();
        }
    }
}
