/*
 * Pairs a Connection with the LineRenderer that draws it. Both are passed to the constructor and
 * stay publicly writable afterwards.
 */
using UnityEngine;

public class ConnectionLinerendererCombination
{
	public Connection Connection;
	public LineRenderer LineRenderer;

	public ConnectionLinerendererCombination(Connection connection, LineRenderer lineRenderer)
	{
		Connection = connection;
		LineRenderer = lineRenderer;
	}
}
