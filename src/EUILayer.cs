/*
 * UI layers in declared order, from GameLayer 0 up to TopLayer 4.
 */
using UnityEngine;

public enum EUILayer {
    GameLayer, NormalLayer, FloatLayer ,LoadingLayer,TopLayer
}
