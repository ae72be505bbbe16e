/*
 * Base for pointer-driven operations, which receive update calls and then finish or abort.
 */
using UnityEngine;

public abstract class Operation {

    public abstract void update(Vector3 position);
    public abstract void finish(Vector3 position);
    public abstract void abort();
}
