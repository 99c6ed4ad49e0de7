/*
 * Declares embedded COM interop types: one enum and five parameterless event-handler delegates.
 * Each carries a TypeIdentifier scope and name, which let the runtime treat it as equivalent to a
 * type with the same identity elsewhere.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace WFICALib
{
    /// <summary>
    /// The Guid and TypeIdentifier together let this local enum stand in for the type library's own
    /// definition.
    /// </summary>
    [Guid("33AEC7E1-6EE6-41BF-9368-65126FAC8418")]
    [TypeIdentifier("238f6f80-b8b4-11cf-8771-00a024541ee3", "WFICALib.ICASessionString")]
    public enum ICASessionString
    {
        /// <summary>
        /// Members take the implicit values 0, 1 and 2 in declaration order, so reordering them
        /// changes the values COM receives.
        /// </summary>
        SessionServer,
        SessionUsername,
        SessionDomain
    }


    /// <summary>
    /// These handlers take no parameters, so a subscriber learns only that the event fired.
    /// </summary>
    [TypeIdentifier("238f6f80-b8b4-11cf-8771-00a024541ee3", "WFICALib._IICAClientEvents_OnConnectEventHandler")]
    public delegate void _IICAClientEvents_OnConnectEventHandler();


    [TypeIdentifier("238f6f80-b8b4-11cf-8771-00a024541ee3", "WFICALib._IICAClientEvents_OnConnectFailedEventHandler")]
    public delegate void _IICAClientEvents_OnConnectFailedEventHandler();


    [TypeIdentifier("238f6f80-b8b4-11cf-8771-00a024541ee3", "WFICALib._IICAClientEvents_OnDisconnectFailedEventHandler")]
    public delegate void _IICAClientEvents_OnDisconnectFailedEventHandler();


    [TypeIdentifier("238f6f80-b8b4-11cf-8771-00a024541ee3", "WFICALib._IICAClientEvents_OnICAFileFailedEventHandler")]
    public delegate void _IICAClientEvents_OnICAFileFailedEventHandler();

    [TypeIdentifier("238f6f80-b8b4-11cf-8771-00a024541ee3", "WFICALib._IICAClientEvents_OnLogoffFailedEventHandler")]
    public delegate void _IICAClientEvents_OnLogoffFailedEventHandler();

}
