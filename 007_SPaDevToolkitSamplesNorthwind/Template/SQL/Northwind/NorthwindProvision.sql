-- Schema of a Northwind service application's database: its products and orders.
CREATE TABLE products (
    product_id   serial PRIMARY KEY,
    product_name varchar(40) NOT NULL,
    unit_price   numeric(10, 2)
);

CREATE TABLE orders (
    order_id    serial PRIMARY KEY,
    customer_id varchar(5),
    order_date  date
);
