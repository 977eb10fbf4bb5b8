/*
 * Defines an observer-pattern subject that registers, removes and notifies Observer instances.
 */
using UnityEngine;

public interface Subject {
    void RegisterObserver(Observer observer);
    void RemoveObserver(Observer ovserver);
    void notifyObservers();
}
