/*
 * Holds two string properties, Img and Desc, and has no logic of its own.
 */
namespace jalleLio.Domain.CustomEntities
{
    public class ServiceImages
    {
        public string Img { get; set; }

        public string Desc { get; set; }
    }
}
