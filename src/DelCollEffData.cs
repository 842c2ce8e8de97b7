/*
 * Holds the status message and status code of a reply, both as strings.
 */
using UnityEngine;

public class DelCollEffData {

    public string statusMsg;
    public string statusCode;
}
