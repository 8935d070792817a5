/*
 * Groups child systems under Entitas Systems, adding no behavior of its own.
 */
using Entitas;

public class Feature : Systems {

    public Feature(string name) {
    }

    public Feature() {
    }
}
