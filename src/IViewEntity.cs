// Entities whose Asset component LoadAssetSystem turns into a view (Game, GameInfo and Render).
public interface IViewEntity : Entitas.IEntity {
}
