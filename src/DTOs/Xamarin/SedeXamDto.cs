using System;

namespace DTOs.Xamarin
{
    /// <summary>
    /// A branch, by id only.
    /// </summary>
    public class SedeXamDto
    {
        public Guid Id { get; set; }
    }
}
