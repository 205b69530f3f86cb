/*
 * Computes distances in whole meters on a sphere of radius R and projects a point along a bearing.
 * The path-summing and bounding-rectangle methods both reduce to the four-coordinate
 * CalculateDistance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Geocoding;

namespace FenbeNia
{
	public class GeographyHelper
	{
		/// <summary>
		/// Equatorial radius in meters, so every distance here, including distanceTravelled, is in
		/// meters.
		/// </summary>
		private const double R = 6378137; // Earth's Radius

		public static int CalculateDistance(Geocode[] points)
		{
			var distance = 0;
			// n points give n-1 legs, each rounded to whole meters before adding; an empty or
			// one-point array returns 0.
			for (int i = 0; i < points.Length - 1; i++)
			{
				distance += CalculateDistance(points[i].Latitude, points[i].Longitude, points[i + 1].Latitude, points[i + 1].Longitude);
			}

			return distance;
		}

		/// <param name="lat1">First latitude in degrees.</param>
		/// <param name="lng1">First longitude in degrees.</param>
		/// <param name="lat2">Second latitude in degrees.</param>
		/// <param name="lng2">Second longitude in degrees.</param>
		/// <returns>Distance in meter</returns>
		public static int CalculateDistance(double lat1, double lng1, double lat2, double lng2)
		{
			// Haversine: 2R·asin(√(sin²(dLat/2) + cos(lat1)cos(lat2)sin²(dLng/2))). Min(1, …)
			// stops rounding error from pushing Asin's input above 1, which would give NaN.
			return Convert.ToInt32(2 * R * System.Math.Asin(System.Math.Min(1, System.Math.Sqrt(System.Math.Pow(System.Math.Sin(DiffRadian(lat1, lat2) / 2.0), 2.0) + System.Math.Cos(ToRadian(lat1)) * System.Math.Cos(ToRadian(lat2)) * System.Math.Pow(System.Math.Sin(DiffRadian(lng1, lng2) / 2.0), 2.0)))));
		}

		public static Geocode CalculateDestination(Geocode startPoint, double bearing, double distanceTravelled)
		{
            double angular = distanceTravelled / R;
            bearing = ToRadian(bearing);
            double latRad = ToRadian(startPoint.Latitude);
            double lonRad = ToRadian(startPoint.Longitude);
            // The bearing is measured clockwise from north: 0 raises latitude, 90 raises
            // longitude.
            double destLatRad = Math.Asin(Math.Sin(latRad) * Math.Cos(angular) + Math.Cos(latRad) * Math.Sin(angular) * Math.Cos(bearing));
            double destLonRad = lonRad + Math.Atan2(Math.Sin(bearing) * Math.Sin(angular) * Math.Cos(latRad), Math.Cos(angular) - Math.Sin(latRad) * Math.Sin(destLatRad));
            // Wraps longitude into [-π, π); for example 3.5 rad becomes (3.5 + 3π) mod 2π − π ≈
            // −2.78. Adding 3π keeps the dividend positive, as C#'s % keeps its sign.
            destLonRad = ((destLonRad + 3 * Math.PI) % (2 * Math.PI)) - Math.PI;
            return new Geocode(ToDegrees(destLatRad), ToDegrees(destLonRad));
		}

		private static double ToRadian(double val)
		{
			return val * Math.PI / 180;
		}

        private static double ToDegrees(double val)
        {
            return val * 180 / Math.PI;
        }

		private static double DiffRadian(double val1, double val2)
		{
			return ToRadian(val2) - ToRadian(val1);
		}

		public static int CalculateBoundingRectangleDiagonal(List<Geocode> points)
		{
			if (points.Count < 2)
				return 0;

			double minLatitude = double.MaxValue;
			double minLongitude = double.MaxValue;
			double maxLatitude = double.MinValue;
			double maxLongitude = double.MinValue;

			foreach (Geocode geocode in points)
			{
				if (geocode.Latitude < minLatitude)
					minLatitude = geocode.Latitude;

				if (geocode.Longitude < minLongitude)
					minLongitude = geocode.Longitude;

				if (geocode.Latitude > maxLatitude)
					maxLatitude = geocode.Latitude;

				if (geocode.Longitude > maxLongitude)
					maxLongitude = geocode.Longitude;
			}

			// Measures from the (min lat, min lng) corner to the (max lat, max lng) corner.
			return CalculateDistance(minLatitude, minLongitude, maxLatitude, maxLongitude);
		}
	}
}
