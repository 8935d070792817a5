// Marker declared by RenderEntity; no member of it is used.
public interface IRemovedEntity {
}
